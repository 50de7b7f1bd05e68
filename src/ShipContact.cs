/*
 * Reacts to what the ship's trigger touches, by its object name. Pickups set main.shipState and
 * are mostly destroyed, astronauts add to the count, and hits record the ship's speed for the
 * collision.
 */
using UnityEngine;

// On "Ship": pickups and hits. Walls, the dock, the sun, black holes, stardust and arrows are handled by distance.
public class ShipContact : MonoBehaviour
{
    void OnTriggerEnter(Collider other)
    {
        GameObject o = other.gameObject;
        switch (o.name)
        {
            case "Fuel":
                main.shipState = main.shipStates.Refuel;
                Destroy(o);
                break;
            case "Repair":
                main.shipState = main.shipStates.Repair;
                Destroy(o);
                break;
            case "Shield":
                main.shipState = main.shipStates.Shield;
                // Renamed rather than destroyed, so it does not take effect a second time on a
                // later touch.
                o.name = "ShieldOut";
                break;
            case "Astronaut":
                main.astronautCount++;
                Destroy(o);
                break;
            case "Trash":
                // Renamed so the same piece of trash only counts as one hit.
                o.name = "TrashOut";
                Collision();
                break;
            case "Asteroid":
                Collision();
                break;
        }
    }

    void Collision()
    {
        // The ship's speed at the moment of the hit is what goes into collisionHull.
        main.collisionHull = rigidbody.velocity.magnitude;
        main.shipState = main.shipStates.Collision;
    }
}
