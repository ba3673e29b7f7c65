/*
 * A popup whose text is set by Init; MyUIPopup gives it no back-key handling.
 */
using UnityEngine;
using UnityEngine.UI;

public class MyUIHelpMessage : MyUIPopup
{
	public Text text;
	
	public void Init(string message)
	{
		text.text = message;
	}
}
