/*
 * Generic message popup with up to three buttons. Initialize stores an optional callback for each
 * button, sets the message, and picks from the mode which buttons show and their localized labels.
 * Each click handler runs its callback, if any, then closes the popup through PopUpBase.Close. The
 * UITable that lays out the buttons is enabled for one reposition and switched off again in the
 * next LateUpdate.
 */
using UnityEngine;

public class Message_PopUp : PopUpBase
{
    /// <summary>
    /// Ok shows only the left button, Ok_Cancel and Yes_No add the right one, and RateIt shows all
    /// three.
    /// </summary>
    public enum eButtonMode
    {
        Ok,
        Ok_Cancel,
        Yes_No,
        RateIt
    }
    public UIButton left_button;
    public UILabel leftButton_label;
    public UIButton right_button;
    public UILabel rightButton_label;
    public UIButton middle_button;
    public UILabel middleButton_label;
    public UILabel message_label;
    public UITable table;

    private eButtonMode buttonMode;

    private System.Action leftButtonClicked_CallBack;
    private System.Action rightButtonClicked_CallBack;
    private System.Action middleButtonClicked_CallBack;

    /// <summary>
    /// Set by SetButtonMode and consumed by LateUpdate.
    /// </summary>
    private bool deactivateTableNextFrame = false;

    /// <summary>
    /// Turns the table off after the frame in which SetButtonMode repositioned it, so it stays off
    /// until the next mode change.
    /// </summary>
    void LateUpdate()
    {
        if (deactivateTableNextFrame)
        {
            table.enabled = false;
            deactivateTableNextFrame = false;
        }
    }

    /// <summary>
    /// Callbacks are optional; a button whose callback is null only closes the popup.
    /// </summary>
    public void Initialize(eButtonMode buttons, string message, System.Action leftClicked_CallBack = null, System.Action rightClicked_CallBack = null, System.Action middleClicked_CallBack = null)
    {
        leftButtonClicked_CallBack = leftClicked_CallBack;
        rightButtonClicked_CallBack = rightClicked_CallBack;
        middleButtonClicked_CallBack = middleClicked_CallBack;

        Init(buttons, message);
    }

    private void Init(eButtonMode buttons, string message)
    {
        SetButtonMode(buttons);
        message_label.text = message;
    }

    private void SetButtonMode(eButtonMode buttons)
    {
        buttonMode = buttons;

        // Middle and right are hidden first so each mode turns on only what it needs; the left
        // button is never toggled here.
        middle_button.gameObject.SetActive(false);
        right_button.gameObject.SetActive(false);
        switch (buttonMode)
        {
            case eButtonMode.Ok:
                {
                    leftButton_label.text = Localization.Get("BtnOK");
                }
                break;
            case eButtonMode.Ok_Cancel:
                {
                    right_button.gameObject.SetActive(true);
                    leftButton_label.text = Localization.Get("BtnOK");
                    rightButton_label.text = Localization.Get("BtnCancel");
                }
                break;
            case eButtonMode.Yes_No:
                {
                    right_button.gameObject.SetActive(true);
                    leftButton_label.text = Localization.Get("BtnYes");
                    rightButton_label.text = Localization.Get("BtnNo");
                }
                break;
            case eButtonMode.RateIt:
                {
                    right_button.gameObject.SetActive(true);
                    middle_button.gameObject.SetActive(true);
                    leftButton_label.text = Localization.Get("BtnRate");
                    rightButton_label.text = Localization.Get("BtnNo");
                    middleButton_label.text = Localization.Get("BtnLater");
                }
                break;
            // Any other value leaves only the left button with its current label.
            default:
                break;
        }

        // Repositioned after the buttons are toggled so the layout uses the new visible set.
        table.enabled = true;
        table.Reposition();

        deactivateTableNextFrame = true;
    }

    /// <summary>
    /// The callback runs before Close, while the popup is still active.
    /// </summary>
    public void OnLeftButton_Clicked()
    {
        if (leftButtonClicked_CallBack != null)
        {
            leftButtonClicked_CallBack();
        }
        Close();
    }

    public void OnRightButton_Clicked()
    {
        if (rightButtonClicked_CallBack != null)
        {
            rightButtonClicked_CallBack();
        }
        Close();
    }

    public void OnMiddleButton_Clicked()
    {
        if (middleButtonClicked_CallBack != null)
        {
            middleButtonClicked_CallBack();
        }
        Close();
    }
}
