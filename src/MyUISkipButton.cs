using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Skip applies to the intro when one is running, otherwise to the outro; the Back key skips too.
/// </summary>
public class MyUISkipButton : MyUIPopup
{
    public Text text;

    public override void Awake()
    {
        base.Awake();
        // The Back key skips, as the button does.
        backAction = Skip;

        text.text = GameManager.getLocalizedText("_ButtonSkipMovie");
    }

    public void Skip()
    {
        if (IntroManager.Instance)
        {
            IntroManager.Instance.Skip();
        }
        else if (OutroManager.Instance)
        {
            OutroManager.Instance.Skip();
        }

        // The sound plays even when neither manager exists.
        GameManager.PlaySound("MenuSpitButton");
    }
}
