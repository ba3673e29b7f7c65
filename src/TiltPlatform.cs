using UnityEngine;

public class TiltPlatform : DynamicObject {
	// configuration:
	private SingleAudioPlayer creakPlayer;

	override public void Awake()
	{
		base.Awake();
		creakPlayer = new SingleAudioPlayer("creakPlatformLoud", 1.5f);
	}

	override public void DoFixedUpdate() {
		// simulate torque by the sinus of the current angle
		float torque = -Mathf.Sin(myTransform.localEulerAngles.z / 180 * Mathf.PI) * 100.0f;
		
		// add the torque to the platform
		myRigidbody2D.AddTorque(torque);

		//play SFX when platform is rotationg
		float rAngSpeed = Mathf.Abs(myRigidbody2D.angularVelocity);
		if (rAngSpeed > 10){
			creakPlayer.Play3D(transform);
		} 
	}

	void OnCollisionEnter2D (Collision2D coll) {
		if (coll.gameObject.GetComponentInParent<SpitNRun.Player>()) {
			return;
		}
		
		GameManager.Play3DSound("woodImpact", transform, false);
	}
}
