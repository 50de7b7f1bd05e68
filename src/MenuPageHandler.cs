/*
 * Base class for menu pages. It keeps a four-state machine and fades the page's UIPanel alpha in
 * on SwitchOn and out on SwitchOff. The GameObject is activated when a fade in starts and
 * deactivated when a fade out ends. Update drives both fades, so subclasses that declare their own
 * Update must call base.Update.
 */
using UnityEngine;

public class MenuPageHandler : MonoBehaviour
{
    private enum ePageState
    {
        PS_HIDE = 0,
        PS_SHOWING,
        PS_SHOW,
        PS_HIDING
    }

	/// <summary>
	/// Zero, or a missing UIPanel, makes pages switch instantly with no fade.
	/// </summary>
	public float			MenuFadeTime =		0.5f;

	private float			FadeTime;
	private float			FadeTimeRemaining;
    private UIPanel FadePanel;

    private ePageState      PageState;

    public bool IsShow()
    {
        return PageState == ePageState.PS_SHOW;
    }

    public bool IsHided()
    {
        return PageState == ePageState.PS_HIDE;
    }

    public bool IsVisiblityChanging()
    {
        return PageState == ePageState.PS_HIDING || PageState == ePageState.PS_SHOWING;
    }

    public virtual void SwitchOn()
    {
        // Accepted only from the hidden state; calls made during a fade are ignored.
        if (PageState != ePageState.PS_HIDE)
        {
            return;
        }

		FadePanel = gameObject.GetComponent<UIPanel>();

		if (FadePanel ==  null || MenuFadeTime == 0.0f)
		{
			FadeTime = 0.0f;

			gameObject.SetActive(true);
			PageState = ePageState.PS_SHOW;
				
			return;
		}

		FadePanel.alpha = 0.0f;

		// A positive FadeTime marks a fade in; SwitchOff stores a negative one, and Update
		// branches on the sign of FadeTimeRemaining.
		FadeTimeRemaining = FadeTime = MenuFadeTime;
	
		gameObject.SetActive(true);		
		PageState = ePageState.PS_SHOWING;
    }


    public virtual void SwitchOff()
    {
        if (PageState != ePageState.PS_SHOW)
        {
            return;
        }

		FadePanel = gameObject.GetComponent<UIPanel>();

		if (FadePanel ==  null || MenuFadeTime == 0.0f)
		{
			FadeTime = 0.0f;
			
			gameObject.SetActive(false);
			PageState = ePageState.PS_HIDE;

			return;
		}

		FadePanel.alpha = 1.0f;

		FadeTimeRemaining = FadeTime = -MenuFadeTime;

		PageState = ePageState.PS_HIDING;
    }

    protected void Update()
    {
		// A remaining time of zero means no fade is in progress.
		if (FadePanel ==  null || FadeTime == 0.0f || FadeTimeRemaining == 0.0f)
		{
			return;
		}

		if (FadeTimeRemaining > 0.0f)
		{
			// Example: FadeTime 0.5 with 0.125 left gives alpha 1 − 0.25 = 0.75.
			FadePanel.alpha = 1.0f - (FadeTimeRemaining / FadeTime);

			FadeTimeRemaining -= Time.deltaTime;

			if (FadeTimeRemaining < 0.0f)
			{
				FadeTimeRemaining = 0.0f;

				FadePanel.alpha = 1.0f;

				PageState = ePageState.PS_SHOW;
			}
			
			return;
		}
		
		if (FadeTimeRemaining < 0.0f)
		{
			// Both values are negative here, so the ratio is positive: −0.125 / −0.5 gives alpha
			// 0.25.
			FadePanel.alpha = Mathf.Abs(FadeTimeRemaining / FadeTime);
			
			FadeTimeRemaining += Time.deltaTime;
			
			if (FadeTimeRemaining > 0.0f)
			{
				FadeTimeRemaining = 0.0f;

				FadePanel.alpha = 0.0f;

				gameObject.SetActive(false);
				PageState = ePageState.PS_HIDE;
			}
			
			return;
		}
    }
}
