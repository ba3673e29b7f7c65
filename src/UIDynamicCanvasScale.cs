/*
 * Sets the scaler's dynamic pixels per unit to screen height over the rect height, with 100 as a
 * fallback. For example, 1080 over 540 gives 2.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIDynamicCanvasScale : MonoBehaviour {

	void Awake () {
		RectTransform rt = GetComponent<RectTransform>();
		float referenceResolutionHeight = (rt == null) ? 100 : rt.sizeDelta.y;
		CanvasScaler cs = GetComponent<CanvasScaler>();

		if(cs){
			cs.dynamicPixelsPerUnit = Screen.height / referenceResolutionHeight;
		}

	}

}
