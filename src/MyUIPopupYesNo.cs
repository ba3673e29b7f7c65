/*
 * Two-choice popup. Init fills the message, the headline and both button labels, wires each button
 * to the caller's action plus a click sound, and picks which action the Back key runs. Both
 * decorations are hidden at the end of Init; ShowStarDeco or ShowDeadDeco reveals one afterwards.
 */
using UnityEngine;
using UnityEngine.UI;

public class MyUIPopupYesNo : MyUIPopup
{
    public Text text;
    public Text headline;
    public Button buttonA;
    public Text buttonAText;
    public Button buttonB;
    public Text buttonBText;

    public GameObject starDeco;
    public GameObject deadDeco;

    public void Init(string message, string head, UnityEngine.Events.UnityAction actionA, UnityEngine.Events.UnityAction actionB, string butALabel = null, string butBLabel = null, bool bIsBackAction = true)
    {
        // A null or empty message or headline hides its Text object instead of showing blank text.
        if (message != null && message.Length > 0)
        {
            text.text = message;
        }
        else
        {
            text.gameObject.SetActive(false);
        }

        if (head != null && head.Length > 0)
        {
            headline.text = head;
        }
        else
        {
            headline.gameObject.SetActive(false);
        }

        // Listeners are appended, so a second Init call on the same popup would make each click
        // run both sets of actions.
        buttonA.onClick.AddListener(actionA);
        buttonA.onClick.AddListener(PlaySound);
        buttonAText.text = butALabel != null ? butALabel : GameManager.getLocalizedText("_PopupButtonYes");

        buttonB.onClick.AddListener(actionB);
        buttonB.onClick.AddListener(PlaySound);
        buttonBText.text = butBLabel != null ? butBLabel : GameManager.getLocalizedText("_PopupButtonNo");

        // With bIsBackAction true (the default), Back runs actionB, the No choice; false makes
        // Back run actionA.
        backAction = (bIsBackAction) ? actionB : actionA;

        Colorize();

        if (starDeco)
        {
            starDeco.SetActive(false);
        }
        if (deadDeco)
        {
            deadDeco.SetActive(false);
        }
    }

    public void ShowStarDeco()
    {
        if (starDeco)
        {
            starDeco.SetActive(true);
        }
    }

    public void ShowDeadDeco()
    {
		if (deadDeco)
        {
            deadDeco.SetActive(true);
        }
    }
}
