/*
 * Holds a color multiplier for popups, white by default.
 */
using UnityEngine;

public class MyUIFullscreenBack : MonoBehaviour {
	public Color popupColorMultiplier = Color.white;
}
