/*
 * A physics ball that plays a roll sound while it moves sideways on ground within sound range of
 * the level camera. On hard landings it plays an impact sound and shakes the camera.
 * OnCollisionStay2D sets grounded and each DoFixedUpdateAlways clears it at the end, so it
 * reflects only contacts reported since the last fixed step.
 */
using UnityEngine;

public class DeadBall : DynamicObject
{
	// audio
	public string rollSoundId = "ballRoll";
	public string impactSoundId = "ballImpact";
	
	public Transform shadowTransform;

	private AudioObject slideSound;
	private bool grounded;
	
	public override void Awake()
	{
		base.Awake();
		
		// The ball starts inactive and stays so until something sets its GameObject active again.
		gameObject.SetActive(false);
	}
	
	public override void DoFixedUpdateAlways()
	{
		// see if we are moving and on the ground
		if (grounded && Mathf.Abs(myRigidbody2D.velocity.x) > 0.1f && Vector3.Distance(transform.position, GameManager.levelCamera.myTransform.position) <= GameManager.maxSoundDistance) {
			// The sound starts once per stretch of movement and is stopped and forgotten when the
			// ball halts, leaves the ground or leaves sound range.
			if (slideSound == null)
				slideSound = GameManager.Play3DSound(rollSoundId, transform, false);
		} else {
			if (slideSound != null) {
				slideSound.Stop(0.5f);
				slideSound = null;
			}
		}
		
		// small shadow
		shadowTransform.eulerAngles = new Vector3(90, 90, 0);
		// grounded checks
		grounded = false;
	}

	void OnCollisionEnter2D(Collision2D collisionInfo)
	{
		// Only contacts whose relative velocity y is below -5 count as a hard hit; gentler touches
		// make no sound.
		if (collisionInfo.relativeVelocity.y < -5) {
			GameManager.Play3DSound(impactSoundId, transform, false);
			GameManager.levelCamera.Shake(transform.position);
		}
	}
	
	void OnCollisionStay2D(Collision2D collisionInfo)
	{
		if (collisionInfo.contacts.Length>0)
		{
			var normal = collisionInfo.contacts[0].normal;
			if (normal.y > 0.5f)
				grounded = true;
		}
	}
}
