/*
 * Slides a door between closePosition and openPosition. Open and Close only set the direction;
 * Update moves openPhase toward 1 or 0 at 1/opentime per second. Vector3.Lerp clamps the phase, so
 * a small overshoot past 0 or 1 on the last frame does not carry the door beyond its end points.
 */
using UnityEngine;

public class BossDoor : MonoBehaviour {
	public Vector3 openPosition;
	public Vector3 closePosition;
	public float opentime = 2;
	
	private float openPhase;
	private bool isOpening;
	// Use this for initialization
	void Awake () {
		openPhase = 0;
		isOpening = false;
		
		transform.position = closePosition;
	}
	
	// Update is called once per frame
	void Update () {
		if(isOpening) {
			if(openPhase < 1) {
				// For example, with an opentime of 2, openPhase rises by 0.5 per second and the
				// door is fully open after two seconds.
				openPhase += BbTime.deltaTime() / opentime;
			}
		}
		else {
			if(openPhase > 0) {
				openPhase -= BbTime.deltaTime() / opentime;
			}
		}
		transform.position = Vector3.Lerp(closePosition, openPosition, openPhase);
	}
	
	public void Open() {
		isOpening = true;
	}
	
	public void Close() {
		isOpening = false;
	}
}
