/*
 * Hinged wheel: Awake anchors the hinge, each fixed step picks a sound by spin speed and spins
 * kinematic bodies at rotateSpeed.z, and game events toggle the motor.
 */
using UnityEngine;

[RequireComponent (typeof(HingeJoint2D))]
public class Wheel : DynamicObject {
	public Vector3 rotateSpeed = Vector3.zero;

	private HingeJoint2D hinge;
	private SingleAudioPlayer creakPlayer;

	public override void Awake () {
		base.Awake();
		hinge = GetComponent<HingeJoint2D>();

		// Without a connected body the anchor becomes this wheel's world position, pinning it
		// there; with one, the anchor is that body's own origin.
		Transform attachPos = hinge.connectedBody != null ? hinge.connectedBody.transform : this.myTransform;
		hinge.connectedAnchor = hinge.connectedBody != null ? Vector2.zero : new Vector2(attachPos.position.x, attachPos.position.y);
		creakPlayer = new SingleAudioPlayer("platformCreakSingle", 1.5f);
	}

	public override void OnDestroy () {
		base.OnDestroy();
	}

	public override void DoFixedUpdate () {
		float rotateVel = Mathf.Abs(this.rigidbody2D.angularVelocity);
		if(rotateVel > 50) {
			if(!myRigidbody2D.isKinematic)
				GameManager.Play3DSound("wheelRotate", myTransform, false);
		} else if(rotateVel > 10) {
			creakPlayer.Play3D(myTransform);
		}
		// Only z of rotateSpeed is used, and the spin is not forced while the game is paused.
		if(myRigidbody2D.isKinematic && !GameManager.isPaused) {
			myRigidbody2D.angularVelocity = rotateSpeed.z;
		}
	}

	public override void ActiveGameEventReceived (bool activated) {
		if(activated == true) {
			hinge.useMotor = true;
		} else {
			hinge.useMotor = false;
		}
	}
}
