/*
 * Discount badge. Its label is localized on Awake and its percent text starts empty until
 * SetPercentage writes a value, for example 25 as "25%". MakeAdFree overwrites both texts with
 * fixed words.
 */
using UnityEngine;
using UnityEngine.UI;

public class MyUIDiscount : MyUIElement {

	public Text percentText;
	public Text discountText;

	#region implemented abstract members of MyUIElement
	
	public override void Awake ()
	{
		base.Awake ();
		discountText.text = GameManager.getLocalizedText("_IAPDiscount");
		percentText.text = string.Empty;
	}
	
	#endregion

	public void SetPercentage(int percent){
		percentText.text = percent+"%";
	}

	public void MakeAdFree(){
		discountText.text = "keine";
		percentText.text = "Werbung";
	}
}
