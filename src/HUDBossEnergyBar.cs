/*
 * Splits the element's full width, read once in Awake, between a filled bar and a background, so
 * the two widths always add up to that width.
 */
using UnityEngine;

public class HUDBossEnergyBar : HudElement {

	public RectTransform barTransform;
	public RectTransform backgroundTransform;

	/// <summary>
	/// Example: width 200 and amount 0.3 give a bar of 60 and a background of 140; amounts outside
	/// 0..1 are clamped first.
	/// </summary>
	public void SetValue(float amount){
		amount = Mathf.Clamp01(amount);
		var size = barTransform.sizeDelta;
		size.x = amount * _width;
		barTransform.sizeDelta = size;
		size = backgroundTransform.sizeDelta;
		size.x = (1f - amount) * _width;
		backgroundTransform.sizeDelta = size;
	}

	private float _width;
	public override void Awake ()
	{
		base.Awake ();
		_width = myRectTransform.sizeDelta.x;
	}

}
