/*
 * Spawns a piece of trash from a randomly numbered prefab variant, places it at the given x and y
 * under the scene's shared objects root, and on each Step spins it by fixed per-axis amounts. Once
 * its object's name has become the base name followed by "Out", each step also pushes it 0.1 units
 * along z.
 */
using UnityEngine;

public class Trash
{
    GameObject gameObject;
    float rotateX;
    float rotateY;
    float rotateZ;
    string BaseName;

    public Trash(float x, float y, float rotateX, float rotateY, float rotateZ, string baseName, int maxRandom = 1)
    {
        this.BaseName = baseName;

        this.rotateX = rotateX;
        this.rotateY = rotateY;
        this.rotateZ = rotateZ;

        // The integer Random.Range excludes its upper bound, so the suffix runs from 1 to
        // maxRandom. With maxRandom 3, the path is "Prefabs/" plus baseName plus 1, 2 or 3; with
        // the default of 1, it is always 1.
        gameObject = Object.Instantiate(Resources.Load("Prefabs/" + baseName + Random.Range(1, maxRandom + 1))) as GameObject;
        Vector3 pos = gameObject.transform.position;
        pos.x = x;
        pos.y = y;
        gameObject.transform.position = pos;
        gameObject.transform.parent = MenuManager.Instance.mainManager.objectsRoot.transform;

        gameObject.name = this.BaseName;
    }

    public Collider GetCollider()
    {
        return gameObject.collider;
    }

    public void Step()
    {
        if (gameObject == null)
            return;

        gameObject.transform.Rotate(new Vector3(rotateX, rotateY, rotateZ));

        if (gameObject.name.Equals(BaseName+ "Out"))
        {
            Vector3 p = gameObject.transform.position;
            p.z += 0.1F;
            gameObject.transform.position = p;
        }
    }

}
