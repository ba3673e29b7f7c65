/*
 * Sways the transform slowly: two phases grow at 0.25 and 0.3 radians per second and wrap at
 * MyHelper.Pi2. Their sines tilt it up to 10 degrees and shift it up to 3 and 2 units, with z held
 * at -14.
 */
using UnityEngine;

public class StartCamera : MonoBehaviour {
	
	Transform myTransform;
	float phase1;
	float phase2;

	// Use this for initialization
	void Awake () {
		myTransform = transform;
		phase1 = 0;
		phase2 = 0;
	}
	
	// Update is called once per frame
	void Update () {
		
		phase1 += Time.deltaTime * 0.25f;
		if (phase1 >= MyHelper.Pi2) phase1 -= MyHelper.Pi2;
		
		phase2 += Time.deltaTime * 0.3f;
		if (phase2 >= MyHelper.Pi2) phase2 -= MyHelper.Pi2;
		
		Vector3 rot = myTransform.localEulerAngles;
		rot = new Vector3(Mathf.Sin(phase1)*10f, Mathf.Sin(phase2)*10f , 0f);
		myTransform.localEulerAngles = rot;
		
		Vector3 pos = myTransform.localPosition;
		pos = new Vector3(Mathf.Sin(phase2) * -3f, Mathf.Sin(phase1)*2, -14f);
		myTransform.localPosition = pos;
	}
}
