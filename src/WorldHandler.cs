using System.Linq;
using UnityEngine;

public class WorldHandler : MonoBehaviour
{
    bool _PreviousLocked;
    public bool Locked = true;
    public int AstronautsNeedToOpen = 0;
    // Runtime stage stuff
    [HideInInspector]
    public bool WorldIsZoomed = false;
    int ConnectedStarsNum;
    StarHandler UnconnectedStar = null;
    LineRenderer ConnectionLineEffect;
    Vector3 LastConnectedStarPos;
    float UnconnectedTimeRemaining = -1.0f;

    void Awake()
    {
        if (PlayerPrefs.HasKey(name + "_Locked"))
        {
            Locked = PlayerPrefs.GetInt(name + "_Locked") > 0 ? true : false;
        }
        _PreviousLocked = Locked;
        ConnectionLineEffect = gameObject.GetComponent<LineRenderer>();
    }

    public void Unlock()
    {
        if (!Locked)
        {
            return;
        }
        _PreviousLocked = Locked;
        Locked = false;
        ProgressManager.Instance.GetWorldStars(this).First().Unlock(true);
        Save();
    }

    public bool IsUnlocked()
    {
        return !Locked;
    }

    public bool IsUnlockedNow()
    {
        return _PreviousLocked != Locked;
    }

    void Start()
    {
        ResetStarConnections();
    }

    void Save()
    {
        PlayerPrefs.SetInt(name + "_Locked", Locked ? 1 : 0);
        PlayerPrefs.Save();
    }

    bool NeedResetConnections()
    {
        var ConnectedStars = ProgressManager.Instance.GetWorldStars(this).FindAll(o => o.IsUnlocked() && !o.IsUnconnected()).ToList();
        return ConnectedStars.Count != ConnectedStarsNum; // set up lines for the first time
    }

    void ResetStarConnections()
    {
        var ConnectedStars = ProgressManager.Instance.GetWorldStars(this).FindAll(o => o.IsUnlocked() && !o.IsUnconnected()).Select(o => o.transform.position).ToList();
        ConnectedStarsNum = ConnectedStars.Count;
        if (ConnectedStarsNum == 0)
        {
            ConnectionLineEffect.enabled = false;
            ConnectionLineEffect.SetVertexCount(0);
            return;
        }
        ConnectionLineEffect.SetVertexCount(ConnectedStarsNum);
        ConnectedStarsNum = 0;
        ConnectedStars.ForEach(o =>
        {
            ConnectionLineEffect.SetPosition(ConnectedStarsNum++, o);
        });
        LastConnectedStarPos = ConnectedStars[ConnectedStars.Count - 1];
        ConnectionLineEffect.enabled = true;
        return;
    }

    void RoundNewStarConnections()
    {
        if (!WorldIsZoomed)
        {
            return;
        }
        // case 0: current star has been unlocked and cleared by the player
        bool NeedUpgradeExistLines = NeedResetConnections();
        if (NeedUpgradeExistLines)
        {
            ResetStarConnections();
            if (UnconnectedStar != null)
            {
                ConnectionLineEffect.SetVertexCount(ConnectedStarsNum + 1);
            }
        }
        // case 1: we are in the middle of animating a line between two connected stars
        if (UnconnectedStar != null)
        {
            UnconnectedTimeRemaining -= Time.deltaTime;
            if (UnconnectedTimeRemaining <= 0)
            {
                LastConnectedStarPos = UnconnectedStar.transform.position;
                ConnectionLineEffect.SetPosition(ConnectedStarsNum, LastConnectedStarPos);
                UnconnectedStar.SetState(StarHandler.eStarState.unlocked_connected);
                ConnectedStarsNum++;
                UnconnectedStar = null;
            }
            else
            {
                float mid = 1.0f - UnconnectedTimeRemaining / ProgressManager.Instance.StarConnectionSpeed;
                ConnectionLineEffect.SetPosition(ConnectedStarsNum, Vector3.Lerp(LastConnectedStarPos, UnconnectedStar.transform.position, mid));
            }
        }
        else
        {
            // case 2: no line is being animated, look for a new star to animate
            // case 3: DO NOT ANIMATE STARS STARTING FROM THE FIRST ONE - those have been covered by the 'NeedUpgradeExistLines' case
            StarHandler _UnconnectedStar = ProgressManager.Instance.GetWorldStars(this).Find(o => o.IsUnconnected());
            if (_UnconnectedStar != null)
            {
                UnconnectedStar = _UnconnectedStar;
                UnconnectedTimeRemaining = ProgressManager.Instance.StarConnectionSpeed;
                ConnectionLineEffect.SetVertexCount(ConnectedStarsNum + 1);
                ConnectionLineEffect.SetPosition(ConnectedStarsNum, LastConnectedStarPos);
                ConnectionLineEffect.enabled = true;
            }
        }
    }

    void Update()
    {
        RoundNewStarConnections();
    }
}
