/*
 * Builds one asteroid from the Asteroid prefab under the game's objects root and moves it on each
 * Step along its fixed direction, back and forth over a set distance. Its alert object shares that
 * parent and stays at (100,100,100) until showAlert moves it.
 */
using UnityEngine;

public class Asteroid
{
    public GameObject gameObject;
    public float moveX;
    public float moveY;
    float moveZ;
    /// <summary>
    /// The spawn position, with z taken from the prefab; Step measures the distance from here and
    /// sends the asteroid back here.
    /// </summary>
    Vector3 startPos;
    GameObject alert;

    public Asteroid(float x, float y, float moveX, float moveY, float moveZ)
    {
        this.moveX = moveX;
        this.moveY = moveY;
        this.moveZ = moveZ;

        gameObject = Object.Instantiate(Resources.Load("Prefabs/Asteroid")) as GameObject;
        Vector3 pos = gameObject.transform.position;
        pos.x = x;
        pos.y = y;
        gameObject.transform.position = pos;
        gameObject.transform.parent = MenuManager.Instance.mainManager.objectsRoot.transform;
        gameObject.name = "Asteroid";
        startPos = pos;

        alert = Object.Instantiate(Resources.Load("Prefabs/AsteroidAlert")) as GameObject;
        alert.transform.parent = gameObject.transform.parent;
        showAlert(new Vector3(100, 100, 100));
    }

    public void Step()
    {
        gameObject.transform.position += new Vector3(moveX, moveY, moveZ) * References.asteroidSpeed;

        // The asteroid jumps back rather than turning round: with moveX 1, asteroidSpeed 0.1 and
        // asteroidDistance 2, it reaches the limit on the 20th step and restarts there.
        if (Vector3.Distance(startPos, gameObject.transform.position) >= References.asteroidDistance)
            gameObject.transform.position = startPos;
    }

    public void showAlert(Vector3 pos)
    {
        alert.transform.position = pos;
    }
}
