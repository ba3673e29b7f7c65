/*
 * A message popup. Init makes action run from the OK button or the back key, adds a click sound,
 * and uses a localized OK label unless okText is given.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class MyUIPopupInfo : MyUIPopup
{
    public Text text;
	public Button okButton;
	public Text okButtonText;
	
	public void Init (string message, UnityAction action, string okText = null)
	{
		text.text = message;
		backAction = action;
		okButton.onClick.AddListener (action);
		okButton.onClick.AddListener (PlaySound);
		okButtonText.text = okText == null ? GameManager.getLocalizedText("_PopupButtonOK") : okText;
		Colorize();
	}
}
