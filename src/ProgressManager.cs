/*
 * Keeps the star map's selection and camera, and records wins. Selecting a star moves MapCamera to
 * its world; ZoomOut returns it to the position saved at Awake. The order of stars is the order of
 * StarHandler children under this object, which GetNextStar follows. RecordWin saves the selected
 * star's result, unlocks the next star of its world and opens worlds by the total of astronauts.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ProgressManager : MonoBehaviour
{
    public static ProgressManager Instance;

    public float StarConnectionSpeed = 1.0f;
    public Transform MapCamera;
    public float ZoomDistance = 10.0f;
    [HideInInspector]
    public StarHandler SelectedStar;
    Vector3 MapCameraPosition;

    void Awake()
    {
        Instance = this;
        // The zoomed-out position ZoomOut returns to.
        MapCameraPosition = MapCamera.position;
    }

    public List<StarHandler> GetWorldStars(WorldHandler world)
    {
        return world.GetComponentsInChildren<StarHandler>().ToList();
    }

    public bool ProgressCameraIsZoomed()
    {
        return SelectedStar != null && SelectedStar.World.WorldIsZoomed;
    }

    // An unlocked star of an unlocked world becomes the selected one, and the map zooms on its world.
    public bool SelectStar(StarHandler star)
    {
        if (star == null || !star.IsUnlocked() || !star.World.IsUnlocked())
        {
            return false;
        }
        // This clears the previous world's zoom flag before the new star is taken.
        ZoomOut();
        SelectedStar = star;
        star.World.WorldIsZoomed = true;
        MapCamera.position = star.World.transform.position + Vector3.back * ZoomDistance;
        return true;
    }

    public void ZoomOut()
    {
        if (SelectedStar != null)
        {
            SelectedStar.World.WorldIsZoomed = false;
        }
        MapCamera.position = MapCameraPosition;
    }

    public StarHandler GetNextStar()
    {
        List<StarHandler> stars = GetComponentsInChildren<StarHandler>().ToList();
        // With nothing selected, IndexOf gives -1, so the first star comes next.
        int next = stars.IndexOf(SelectedStar) + 1;
        return next < stars.Count ? stars[next] : null;
    }

    // The selected star's win: its time and astronauts, the next star of its world, and the worlds its astronauts open.
    public void RecordWin()
    {
        SelectedStar.RecordWin(main.elapsedTime, PlayerPrefs.GetInt("AstronautCount"));
        StarHandler next = GetNextStar();
        if (next != null && next.World == SelectedStar.World)
        {
            // It opens unconnected, and only within the same world; a star in the next world waits
            // for its world to open.
            next.Unlock(false);
        }
        // The total of each star's best count: two on one star and one on another make 3.
        int astronauts = GetComponentsInChildren<StarHandler>().Sum(o => o.Astronauts);
        foreach (WorldHandler world in GetComponentsInChildren<WorldHandler>())
        {
            if (!world.IsUnlocked() && astronauts >= world.AstronautsNeedToOpen)
            {
                world.Unlock();
            }
        }
    }
}
