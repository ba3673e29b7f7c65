/*
 * Holds an icicle kinematic and without gravity until a player enters its trigger, then lets it
 * fall. When it collides with layer 9 it freezes again and removes its DeadZone component, so that
 * component is present only until the icicle lands.
 */
using UnityEngine;

[RequireComponent(typeof(Rigidbody2D))]
public class FallingIcicle: DynamicObject
{
	DeadZone deadzone = null;
	bool falling = false;
	
	// Use this for initialization
	override public void Awake () 
	{
		base.Awake();
		myRigidbody2D.isKinematic = true;
		myRigidbody2D.gravityScale = 0;
		deadzone = gameObject.GetComponent<DeadZone>();
	}

	void OnTriggerEnter2D (Collider2D other) 
	{
		// Once falling, further player contacts do not call FallDown again.
		if (falling)
			return;
		
		SpitNRun.Player player = other.GetComponentInParent<SpitNRun.Player>();
		if (player) {
			FallDown();
		}
	}
	
	void OnCollisionEnter2D(Collision2D coll)
	{
		if (coll.gameObject.layer == 9) {
			HitGround();
		}
	}
	
	void HitGround()
	{
		GameManager.Play3DSound("SnowHit", transform, false);
		myRigidbody2D.isKinematic = true;
		myRigidbody2D.gravityScale = 0;
		
		if (deadzone) {
			// The DeadZone is removed only once; nulling the field makes later ground hits skip
			// this.
			Destroy(deadzone);
		}
		deadzone = null;
	}
	
	void FallDown()
	{
		myRigidbody2D.isKinematic = false;
		myRigidbody2D.gravityScale = 1;
		animation.Stop();
		falling = true;
	}
}
