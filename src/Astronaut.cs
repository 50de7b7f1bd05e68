/*
 * A Trash object named "Astronaut", which ShipContact counts and removes on contact.
 */
using UnityEngine;

public class Astronaut : Trash
{
    public Astronaut(float x, float y, float rotateX, float rotateY, float rotateZ)
        : base(x, y, rotateX, rotateY, rotateZ, "Astronaut")
    {
    }
}
