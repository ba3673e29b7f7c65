/*
 * A label whose localized text receives a newline as its format argument.
 */
using UnityEngine;

public class MyUINoAds : MyUIElement
{
	public UnityEngine.UI.Text text;
	
	public override void Awake ()
	{
		base.Awake ();
		text.text = GameManager.getLocalizedText("_MenuAds", "\n");
	}
}
