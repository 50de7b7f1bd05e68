/*
 * Runs the end-of-level page. SwitchOn reads the static victory flag to choose titles, buttons and
 * time labels. On a win, Update then scales each astronaut icon down in turn, playing a sound as
 * each one lands, and finally pops in a "new record" sprite through iTween. The victory flag and
 * main.astronautCount must be set before SwitchOn, since both the layout and the icon sequence
 * read them. The record effect starts in SwitchOn when there are no astronauts, and otherwise from
 * Update after the last icon settles.
 */
using System;
using UnityEngine;

public class MenuPageGameOverHandler : MenuPageHandler
{
    /// <summary>
    /// Inspector settings for the new-record pop-in: from, time and easeType feed iTween.ScaleFrom,
    /// and afterScale is a TweenScale enabled only after that scaling completes.
    /// </summary>
    [Serializable]
    public class RecordSpriteScaling
    {
        [HideInInspector]
        public float scaleTimeRemaining;
        public iTween.EaseType easeType;
        public float time;
        public Vector3 from;
        public TweenScale afterScale;
        [HideInInspector]
        public bool wasShown;
        /// <summary>
        /// Clears the shown flag and disables the follow-up tween so a new showing starts the
        /// effect again; afterScale must already be set, which Start does.
        /// </summary>
        public void Reset()
        {
            wasShown = false;
            afterScale.enabled = false;
        }
    }
    public UISprite gameOverTitle;
    public UISprite victoryTitle;
    public UIButton retryButton;
    public UIButton nextButton;
    public UIGrid timeGrid;
	public UILabel elapsedTime_label;
    public UILabel bestTime_label;
    public GameObject newRecord_sprite;
    /// <summary>
    /// Counts down from AstroScalingTime for the icon currently scaling; Update interpolates scale
    /// from its ratio to AstroScalingTime.
    /// </summary>
    private float AstroScalingTimeRemaining;
    public GameObject[] AstronautWinIcons;
    public float AstroScalingTime = 1f;
    public float AstroScalingStartValue = 1f;
    /// <summary>
    /// Scale each icon snaps to when its countdown runs out, shrinking from the start value of 1.
    /// </summary>
    public float AstroScalingEndValue = 0.001886f;
    /// <summary>
    /// Icon currently scaling; reaching main.astronautCount ends the sequence.
    /// </summary>
    private int AstronautWinIconsIdx;
    public RecordSpriteScaling recordEffect = new RecordSpriteScaling();
    private bool isHighScore;
    /// <summary>
    /// Static, so the outcome can be set before the page opens; SwitchOn, InitAstronautScalings and
    /// Update all branch on it.
    /// </summary>
    public static bool victory = false;
    void Start()
    {
        // Caches the record sprite's TweenScale, which recordEffect.Reset in SwitchOn needs.
        recordEffect.afterScale = newRecord_sprite.GetComponent<TweenScale>();

    }

    public override void SwitchOn()
    {
        if (victory)
        {
            victoryTitle.gameObject.SetActive(true);
            gameOverTitle.gameObject.SetActive(false);
            nextButton.gameObject.SetActive(true);
            elapsedTime_label.gameObject.SetActive(true);
			elapsedTime_label.text = string.Format (Localization.Get("EndTime"), MenuManager.ConvertSecToMinuteFormat(main.elapsedTime));
            newRecord_sprite.SetActive(false);
            recordEffect.Reset();

            // A high score shows the record sprite instead of the best-time label.
            isHighScore = ProgressManager.Instance.SelectedStar.IsHighScore;
            bestTime_label.gameObject.SetActive(!isHighScore);
            if (isHighScore)
            {
                // With zero astronauts Update never reaches the end of an icon sequence, so the
                // record effect must start here; otherwise Update starts it after the last icon.
                if (main.astronautCount == 0)
                {
                    ScaleNewRecord();
                }
            }
            else
            {
				bestTime_label.text = string.Format(Localization.Get("EndBestTime"), MenuManager.ConvertSecToMinuteFormat(ProgressManager.Instance.SelectedStar.BestElapsedTime));
            }
        }
        else
        {
            victoryTitle.gameObject.SetActive(false);
            gameOverTitle.gameObject.SetActive(true);
            nextButton.gameObject.SetActive(false);
            newRecord_sprite.SetActive(false);
            elapsedTime_label.gameObject.SetActive(false);
            bestTime_label.gameObject.SetActive(false);
        }
        // Runs for both outcomes so icons left from an earlier showing are hidden again.
        InitAstronautScalings();
        base.SwitchOn();
        // The grid is repositioned after the labels are toggled so only the visible items are laid
        // out.
        timeGrid.enabled = true;
        timeGrid.Reposition();
    }

    void InitAstronautScalings()
    {
        AstroScalingTimeRemaining = AstroScalingTime;
        Array.ForEach(AstronautWinIcons, o => { o.SetActive(false); });
        AstronautWinIconsIdx = 0;
        // Looked up by path; if it is absent, only the icon objects themselves are toggled.
        Transform AstronautWinIconsContainerTransform = gameObject.transform.Find("Victory/Victory_Astronauts");
        if (AstronautWinIconsContainerTransform != null)
        {
            AstronautWinIconsContainerTransform.gameObject.SetActive(victory);
        }
        // Only the first icon is started here; Update chains the rest one after another.
        if (main.astronautCount > 0 && victory)
        {
            InitAstronaut(0);
        }
    }
    /// <summary>
    /// Restarts the countdown and shows the given icon at the start scale.
    /// </summary>
    void InitAstronaut(int astronautIndx)
    {
        AstroScalingTimeRemaining = AstroScalingTime;
        AstronautWinIcons[astronautIndx].SetActive(true);
        AstronautWinIcons[astronautIndx].transform.localScale = new Vector3(AstroScalingStartValue, AstroScalingStartValue, AstroScalingStartValue);

    }
    public void ScaleNewRecord()
    {
        newRecord_sprite.SetActive(true);
        // ScaleFrom animates from recordEffect.from back to the sprite's current scale, then calls
        // OnNewRecordScale_Finished on this object.
        iTween.ScaleFrom(newRecord_sprite, iTween.Hash(
                           "scale", this.recordEffect.from,
                           "time", this.recordEffect.time,
                           "EaseType", this.recordEffect.easeType,
                           "oncomplete", "OnNewRecordScale_Finished",
                           "oncompletetarget", gameObject));
        SoundManager.PlaySFX("collision_01");
    }

    /// <summary>
    /// Hides the base Update, so base.Update is called explicitly to keep the page fade running.
    /// </summary>
    protected new void Update()
    {
        base.Update();
        if (victory)
        {
            if (AstronautWinIconsIdx < main.astronautCount)
            {
                AstroScalingTimeRemaining -= Time.deltaTime;
                if (AstroScalingTimeRemaining < 0)
                {
                    // Post-increment snaps the finished icon to the end scale and advances to the
                    // next in one step.
                    AstronautWinIcons[AstronautWinIconsIdx++].transform.localScale = new Vector3(AstroScalingEndValue, AstroScalingEndValue, AstroScalingEndValue);
                    SoundManager.PlaySFX("collision_01");
                    if (AstronautWinIconsIdx < main.astronautCount)
                    {
                        InitAstronaut(AstronautWinIconsIdx);
                    }
                    else if (isHighScore)
                    {
                        ScaleNewRecord();
                    }
                }
                else
                {
                    // valueNorm falls from 1 toward 0 as the countdown runs: with AstroScalingTime
                    // 1 and 0.25 s left it is 0.25, passed with the end and start values to
                    // Cosine_Interpolate.
                    var valueNorm = AstroScalingTimeRemaining / AstroScalingTime;
                    var value = Interpolator.Cosine_Interpolate(AstroScalingEndValue, AstroScalingStartValue, valueNorm);
                    AstronautWinIcons[AstronautWinIconsIdx].transform.localScale = new Vector3(value, value, value);
                }
            }
        }
    }
    /// <summary>
    /// iTween's oncomplete target; hands the sprite over to the TweenScale and marks the effect
    /// shown.
    /// </summary>
    public void OnNewRecordScale_Finished()
    {
        recordEffect.afterScale.enabled = true;
        recordEffect.wasShown = true;
    }
}
