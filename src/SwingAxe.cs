/*
 * Swings this object about its local z axis as sin(phase) * swingAngle, so with the default 45 it
 * rocks between -45 and 45 degrees; phase starts at startPhase, advances by swingSpeed per time
 * unit and wraps each cycle.
 */
using UnityEngine;

public class SwingAxe : DynamicObject {
	public float swingAngle = 45;
	public float swingSpeed = 1;
	public float startPhase;
	public bool isActive = true;

	private float phase;
	private int nextSoundPlay;

	// Use this for initialization
	public override void Awake () {
		base.Awake ();
	}

	public override void OnDestroy () {
		base.OnDestroy ();
	}

	// Use this for initialization
	public override void Start () {
		base.Start ();
		phase = startPhase;
	}

	private static float soundPos0 = MyHelper.PiHalf + MyHelper.PiQuater;
	private static float soundPos1 = MyHelper.PiHalf + Mathf.PI + MyHelper.PiQuater;

	public override void DoUpdate () {
		if (isActive) {
			phase += BbTime.deltaTime() * swingSpeed;

			//-- loop phase between 0 and Pi2
			if(phase > MyHelper.Pi2) {
				phase -= MyHelper.Pi2;
			}

			//-- play audio
			switch(nextSoundPlay) {
			case 0: if(phase >= soundPos0 && phase < soundPos1) {
					nextSoundPlay = 1;
					GameManager.Play3DSound("swingAxe", this.transform, false);
				}
				break;
			case 1: if(phase >= soundPos1) {
					nextSoundPlay = 0;
					GameManager.Play3DSound("swingAxe", this.transform, false);
				}
				break;
			}

			//-- rotate axe
			Vector3 euler = this.transform.localEulerAngles;
			euler.z = Mathf.Sin(phase) * swingAngle;
			this.transform.localEulerAngles = euler;
		}
	}

	public override void ActiveGameEventReceived (bool activated) {
		isActive = activated;
	}
}
