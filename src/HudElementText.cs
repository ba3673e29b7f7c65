/*
 * A HUD text element that rewrites its label only when the shown value changes, and that moves up
 * or down through animator triggers.
 */
using UnityEngine;
using UnityEngine.UI;

public class HudElementText : HudElement {
    
    public Text text;

    /// <summary>
    /// Starting at int.MaxValue makes almost any first value count as a change.
    /// </summary>
    private int _intValue = int.MaxValue;
    private int _secondsValue = int.MaxValue;

    public void SetInt (int value)
    {
        if (value != _intValue){
            text.text = value.ToString();
            _intValue = value;
        }
    }

    public void SetTime (float value)
    {
        // Compares whole seconds, so 12.2 followed by 12.9 updates the text only once.
        if ((int)value != _secondsValue){
            text.text = MyHelper.getTimeStringMinSec(value);
            _secondsValue = (int)value;
        }
    }

    public void MoveUp ()
    {
        AutoShow();
        // Resetting the opposite trigger makes only the latest move play.
        myAnimator.ResetTrigger(_animTriggerDown);
        myAnimator.SetTrigger(_animTriggerUp);
    }

    public void MoveDown ()
    {
        myAnimator.ResetTrigger(_animTriggerUp);
        myAnimator.SetTrigger(_animTriggerDown);
    }
}
