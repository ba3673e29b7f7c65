/*
 * Rotates switchTransform open when hit from its configured side, notifies every
 * GameEventReceiver, plays a sound and disables its collider so it fires once; Deactivate plays
 * the reverse, and its closing animation re-enables the collider. Animation coroutines are picked
 * by name from the direction suffix, so those method names must stay as they are.
 */
using UnityEngine;
using System.Collections;

public class SpitSwitch : DynamicObject {
	public bool isActivated {get; private set;}
	public GameEventReceiver[] eventReceivers;
	public Transform switchTransform;
	public SpitSwitchDirection direction;

	private Vector3 __initialSwitchAngles;
	private BoxCollider2D coll;
	private float speed = 120;

	// Use this for initialization
	public override void Awake () {
		base.Awake();
		isActivated = false;
		coll = GetComponent<BoxCollider2D>();
		// Stored so ResetToInitialValues can return the switch to its scene pose.
		__initialSwitchAngles = switchTransform.localEulerAngles;
	}

	public override void ResetToInitialValues () {
		base.ResetToInitialValues();
		isActivated = false;
		coll.enabled = true;
		switchTransform.localEulerAngles = __initialSwitchAngles;
	}

	/// <summary>
	/// Routes the base class's activation hook through Activate, so the isActivated guard applies
	/// there too.
	/// </summary>
	protected override void _activateMe () {
		Activate();
	}

	private string getCoroutineSuffix() {
		switch (direction) {
		case SpitSwitchDirection.Left: return "Left";
		case SpitSwitchDirection.Right: return "Right";
		case SpitSwitchDirection.Down: return "Down";
		}
		return null;
	}

	public void Activate() {
		if(!isActivated) {
			isActivated = true;
			// StartCoroutine with a string finds the method by name, and only coroutines started
			// this way can be stopped by name, as Deactivate does.
			StartCoroutine("AnimateActivate" + getCoroutineSuffix());
			foreach(GameEventReceiver receiver in eventReceivers) {
				receiver.ActiveGameEventReceived(true, this.gameObject);
			}
			GameManager.Play3DSound("spitButton", this.transform, false);
			coll.enabled = false;
		}
	}

	/// <summary>
	/// There is no isActivated guard here: each call restarts the closing animation, notifies
	/// receivers with false and plays the sound.
	/// </summary>
	public void Deactivate() {
		isActivated = false;
		StopCoroutine("AnimateActivate" + getCoroutineSuffix());
		StartCoroutine("AnimateDeactivate" + getCoroutineSuffix());
		foreach(GameEventReceiver receiver in eventReceivers) {
			receiver.ActiveGameEventReceived(false, this.gameObject);
		}
		GameManager.Play3DSound("spitButton", this.transform, false);
	}

	/// <summary>
	/// The Collision2D parameter hides the collider field of the same name. Only the first contact
	/// is checked, and the 0.1 margin ignores grazing hits, so a normal of (-0.05, 1) does not
	/// press a Left switch.
	/// </summary>
	void OnCollisionEnter2D (Collision2D coll) {
		Vector3 normal = coll.contacts[0].normal;
		switch (direction) {
		case SpitSwitchDirection.Left:
			if(normal.x < -0.1f)
				Activate();
			break;
		case SpitSwitchDirection.Right:
			if(normal.x > 0.1f)
				Activate();
			break;
		case SpitSwitchDirection.Down:
			if(normal.y < -0.1f)
				Activate();
			break;
		}
	}

	/// <summary>
	/// At speed 120, a 90 degree turn takes 0.75 time units.
	/// </summary>
	private IEnumerator AnimateActivateLeft () {
		while(switchTransform.localEulerAngles.y < 90) {
			Vector3 v = switchTransform.localEulerAngles;
			v.y += BbTime.deltaTime() * speed;
			if (v.y > 90) {
				v.y = 90;
			}
			switchTransform.localEulerAngles = v;
			yield return null;
		}
	}

	private IEnumerator AnimateDeactivateLeft () {
		while(switchTransform.localEulerAngles.y > 0) {
			Vector3 v = switchTransform.localEulerAngles;
			v.y -= BbTime.deltaTime() * speed;
			if (v.y < 0) {
				v.y = 0;
			}
			switchTransform.localEulerAngles = v;
			yield return null;
		}
		coll.enabled = true;
	}

	private IEnumerator AnimateActivateRight () {
		// localEulerAngles reads back in 0..360, so DeltaAngle maps it to -180..180 and 358 counts
		// as -2. Once v.y passes -90, for example to 268 (DeltaAngle -92), it is clamped to -90,
		// which reads back as 270 and ends the loop.
		while(Mathf.DeltaAngle(0, switchTransform.localEulerAngles.y) > -90) {
			Vector3 v = switchTransform.localEulerAngles;
			v.y -= BbTime.deltaTime() * speed;
			if (Mathf.Abs(Mathf.DeltaAngle(0, v.y)) > 90) {
				v.y = -90;
			}
			switchTransform.localEulerAngles = v;
			yield return null;
		}
	}

	private IEnumerator AnimateDeactivateRight () {
		while(Mathf.DeltaAngle(0, switchTransform.localEulerAngles.y) < 0) {
			Vector3 v = switchTransform.localEulerAngles;
			v.y += BbTime.deltaTime() * speed;
			if (Mathf.DeltaAngle(0, v.y) > 0) {
				v.y = 0;
			}
			switchTransform.localEulerAngles = v;
			yield return null;
		}
		coll.enabled = true;
	}

	private IEnumerator AnimateActivateDown () {
		while(Mathf.DeltaAngle(0, switchTransform.localEulerAngles.x) > -90) {
			Vector3 v = switchTransform.localEulerAngles;
			v.x -= BbTime.deltaTime() * speed;
			if (Mathf.Abs(Mathf.DeltaAngle(0, v.x)) > 90) {
				v.x = -90;
			}
			// z and y are pinned every frame so only x moves.
			v.z = 90;
			v.y = 0;
			switchTransform.localEulerAngles = v;
			yield return null;
		}
	}

	private IEnumerator AnimateDeactivateDown () {
		while(Mathf.DeltaAngle(0, switchTransform.localEulerAngles.x) < 0) {
			Vector3 v = switchTransform.localEulerAngles;
			v.x += BbTime.deltaTime() * speed;
			if (Mathf.DeltaAngle(0, v.x) > 0) {
				v.x = 0;
			}
			v.z = 90;
			v.y = 0;
			switchTransform.localEulerAngles = v;
			yield return null;
		}
		coll.enabled = true;
	}
}
