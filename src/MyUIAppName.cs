/*
 * UI element that fills its subtitle with the localized game subtitle on Awake, after the base
 * element setup.
 */
using UnityEngine;
using UnityEngine.UI;

public class MyUIAppName : MyUIElement {



	public Text subtitle;

	#region implemented abstract members of MyUIElement
	
	public override void Awake ()
	{
		base.Awake ();
		subtitle.text = GameManager.getLocalizedText ("_GameSubtitle");
	}

	
	#endregion


}
