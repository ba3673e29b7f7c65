/*
 * On Start, treats the Text's content as a localization key and replaces it with the localized
 * string.
 */
using UnityEngine;
using UnityEngine.UI;

public class UITextLocalization : MonoBehaviour {
	// Use this for initialization
	void Start () {
		Text t = GetComponent<Text>();
		if(t){
			t.text = GameManager.getLocalizedText(t.text);
		}
	}
}
