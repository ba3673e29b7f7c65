/*
 * Drives a full-screen wipe through one live instance that the static FadeOut and FadeIn calls
 * reach: they activate it and set a direction and speed. Update then moves a shared phase between
 * 0 and 1, turns this transform and slides four rectangles along their axes, and deactivates the
 * object once the phase reaches either end. Start scales the rectangles so they still reach the
 * corners of the view when rotated.
 */
using UnityEngine;

public class FadeOutFilter : MonoBehaviour {
	
	/* fade values go from 0 to 1
	 * that way fading direction is as easy as setting fadeDirection to 1 or -1 */
	static int fadeDirection;
	static float fadeSpeed;
	/// <summary>
	/// Starts at 1, the end that FadeOut moves away from.
	/// </summary>
	static float phase = 1f;
	static float fadeDist;
	
	static FadeOutFilter __instance;
	
	Transform myTransform;
	
	public Transform TopRect;
	public Transform BottomRect;
	public Transform LeftRect;
	public Transform RightRect;
	
	void Start() {
		// Deactivated at once, so Update does not run until a FadeOut or FadeIn call reactivates
		// it; calls made before Start find no instance and do nothing.
		__instance = this;
		__instance.gameObject.SetActive(false);
		
		myTransform = GetComponent<Transform>();
		
		// The larger of this value and its aspect-scaled value, times sqrt 2, gives the diagonal;
		// e.g. aspect 1.6 gives max(50, 80) = 80 and a fadeDist of about 113.1.
		float cameraCorner = 50f;
		Camera cam = GameManager.levelCamera != null ? GameManager.levelCamera.myCamera : Camera.main;
		float aspet2rectLenght = cameraCorner * cam.aspect;
		fadeDist = Mathf.Max(cameraCorner, aspet2rectLenght);
		// hypotenuse: fadeDist * sqrt(2)
		fadeDist = Mathf.Sqrt(fadeDist * fadeDist * 2f);
		
		Vector3 vectorDist = new Vector3(fadeDist, fadeDist, 1f);
		
		TopRect.localScale = vectorDist;
		BottomRect.localScale = vectorDist;
		LeftRect.localScale = vectorDist;
		RightRect.localScale = vectorDist;
	}
	
	void OnDestroy() {
		__instance = null;
	}
	
	public static void FadeOut(float seconds = 0.5f) {
		if (__instance == null) return;
		
		__instance.gameObject.SetActive(true);
		fadeDirection = -1;
		
		// A zero duration gives a huge speed, so the next Update clamps the phase straight to its
		// end.
		if (Mathf.Approximately(seconds, 0f)) {
			fadeSpeed = float.MaxValue;
		}
		else {
			fadeSpeed = 1f / seconds;
		}
	}
	
	public static void FadeIn(float seconds = 0.5f) {
		if (__instance == null) return;
		
		__instance.gameObject.SetActive(true);
		fadeDirection = 1;
		
		if (Mathf.Approximately(seconds, 0f)) {
			fadeSpeed = float.MaxValue;
		}
		else {
			fadeSpeed = 1f / seconds;
		}
	}
	
	void Update() {
		
		if (__instance == null) return;
			
		// The speed is 1/seconds per second; e.g. 0.5 s gives 2, so the phase crosses the whole
		// 0..1 range in half a second.
		phase += fadeDirection * fadeSpeed * Time.deltaTime;
		phase = Mathf.Clamp01(phase);
		
		SetFade(phase);
		
		// Exact comparisons hold because Clamp01 returns exactly 0 or 1 at the ends.
		if (phase == 0f || phase == 1f) {
			__instance.gameObject.SetActive(false);
		}
		
	}

	/// <summary>
	/// At phase 0 all four rectangles sit at the center with no rotation; at phase 1 each is
	/// fadeDist out along its axis after a 180 degree turn.
	/// </summary>
	void SetFade(float phase) {
		myTransform.localEulerAngles = new Vector3(0f, 0f, phase * 180f);
		TopRect.localPosition = new Vector3(0f, phase * fadeDist, 0f);
		BottomRect.localPosition = new Vector3(0f, -phase * fadeDist, 0f);
		LeftRect.localPosition = new Vector3(-phase * fadeDist, 0f, 0f);
		RightRect.localPosition = new Vector3(phase * fadeDist, 0f, 0f);
	}
}
