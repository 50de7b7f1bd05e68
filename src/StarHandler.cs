/*
 * A star on the map: its state, its best time and its astronauts, all kept in PlayerPrefs under
 * keys built from the object's name. Awake reads the saved state, SetState saves a new one, and
 * RecordWin keeps the best time and the highest astronaut count. A click selects the star through
 * ProgressManager.
 */
using UnityEngine;

public class StarHandler : MonoBehaviour
{
    public enum eStarState
    {
        locked,
        unlocked,
        unlocked_connected
    }

    public eStarState State = eStarState.locked;
    public int track = 1;
    public MenuPageTutorialHandler.TutorialSprite tutorial = new MenuPageTutorialHandler.TutorialSprite();
    [HideInInspector]
    public bool IsHighScore = false;

    public WorldHandler World { get { return transform.parent.GetComponent<WorldHandler>(); } }
    public float BestElapsedTime { get { return PlayerPrefs.GetFloat(name + "_BestTime"); } }
    public int Astronauts { get { return PlayerPrefs.GetInt(name + "_Astronauts"); } }

    void Awake()
    {
        // Without a saved key, the state set on the component is kept.
        if (PlayerPrefs.HasKey(name))
        {
            State = (eStarState)PlayerPrefs.GetInt(name);
        }
    }

    public void Unlock(bool connected)
    {
        // An unlocked star keeps its state, so a connected star never drops back to unconnected.
        if (State == eStarState.locked)
        {
            SetState(connected ? eStarState.unlocked_connected : eStarState.unlocked);
        }
    }

    public bool IsUnlocked()
    {
        return State != eStarState.locked;
    }

    public bool IsUnconnected()
    {
        return State == eStarState.unlocked;
    }

    public void SetState(eStarState state)
    {
        State = state;
        PlayerPrefs.SetInt(name, (int)State);
        PlayerPrefs.Save();
    }

    public void RecordWin(float elapsedTime, int astronauts)
    {
        // The first win always sets a record, since no best time is stored yet.
        IsHighScore = !PlayerPrefs.HasKey(name + "_BestTime") || elapsedTime < BestElapsedTime;
        if (IsHighScore)
        {
            PlayerPrefs.SetFloat(name + "_BestTime", elapsedTime);
        }
        // The highest count is kept: stored 2 and a new 1 leave 2.
        PlayerPrefs.SetInt(name + "_Astronauts", Mathf.Max(Astronauts, astronauts));
        PlayerPrefs.Save();
    }

    void OnClick()
    {
        ProgressManager.Instance.SelectStar(this);
    }
}
