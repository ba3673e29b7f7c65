/*
 * Tilts a platform about its local X axis between level (0 degrees) and hanging (-90). In normal
 * mode, contact from one side starts AnimateDown at 60 degrees per second and a downTime
 * countdown. When DoUpdateAlways sees the countdown expire it calls comeUp, which raises the
 * platform at 240 degrees per second. With triggeredByGameEvent set, the platform starts hanging
 * and only game events move it. UpdateCollider follows every angle change.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(BoxCollider2D))]
public class HingePlatform : DynamicObject {

	/// <summary>
	/// Counted from the moment fallDown starts, so it includes the 1.5 seconds the drop itself
	/// takes.
	/// </summary>
	private float downTime = 2; // one time you want to fall down after steping on the platform
	public bool triggeredByGameEvent = false;
	private bool triggerActive = false;

	private float currentAngle = 0;
	private bool _isFalling;
	private float _counter;
	private BoxCollider2D boxCollider;
	private Vector2 nullColliderPos = Vector2.zero;
	private float colliderYRange = 2;
	
	private float fallSpeed = 60.0f;
	private float raiseSpeed = 240.0f;

	public override void Awake()
	{
		base.Awake();
		
		_isFalling = false;
		_counter = 0.0f;
		
		boxCollider = GetComponent<BoxCollider2D>();
		
		nullColliderPos = boxCollider.center;
		
		// Event-driven platforms start hanging down until an activating event raises them.
		currentAngle = triggeredByGameEvent ? -90 : 0;

		this.transform.localEulerAngles = new Vector3(currentAngle, 0, 0);
		UpdateCollider();
	}

	public override void ResetToInitialValues ()
	{
		base.ResetToInitialValues ();
		triggerActive = false;
		
		currentAngle = triggeredByGameEvent ? -90 : 0;
		
		this.transform.localEulerAngles = new Vector3(currentAngle, 0, 0);
		UpdateCollider();
	}

	void UpdateCollider() 
	{
		// Phase is 0 when hanging and 1 when level. At -30 degrees, DeltaAngle gives -60, so the
		// phase is 0.667 and the collider stays enabled, shifted down by 0.333 times 2 = 0.667. At
		// -45 degrees the phase is exactly 0.5 and the collider is disabled.
		float currentPhase = Mathf.Abs(Mathf.DeltaAngle(currentAngle, -90)/90);

		if (currentPhase > 0.5f) {
			// The shift grows as the platform tips, reaching almost half of colliderYRange just
			// before the collider switches off.
			boxCollider.center = nullColliderPos - new Vector2(0, (1.0f-currentPhase) * colliderYRange);
			boxCollider.enabled = true;
		} else {
			boxCollider.enabled = false;
		}
	}
	
	IEnumerator AnimateDown() 
	{
		while (currentAngle > -90.0f) {
			currentAngle -= BbTime.deltaTime() * fallSpeed;
			
			if (currentAngle < -90.0f) {
				currentAngle = -90.0f;
			}
			
			this.transform.localEulerAngles = new Vector3(currentAngle, 0, 0);
			UpdateCollider();
			yield return null;
		}
	}
	
	IEnumerator AnimateUp()
	{
		while (currentAngle < 0.0f) {
			// A fallDown during the raise sets _isFalling and ends this loop, leaving AnimateDown
			// in control.
			if (_isFalling)
				yield break;
			
			currentAngle += BbTime.deltaTime() * raiseSpeed;
			
			if (currentAngle > 0.0f) {
				currentAngle = 0.0f;
			}
			
			this.transform.localEulerAngles = new Vector3(currentAngle, 0, 0);
			UpdateCollider();
			yield return null;
		}
	}
	
	public override void DoUpdateAlways ()
	{
		if (!triggeredByGameEvent) {
			// The countdown runs only above zero. comeUp clears _isFalling, so the platform is
			// raised once per fall.
			if (_counter > 0) {
				_counter -= BbTime.deltaTime();
			} else if (_isFalling) {
				comeUp();
			}
		}
	}
	
	private void fallDown()
	{
		// In normal mode, repeated contacts during a fall neither restart the timer nor replay the
		// sound. Event-driven platforms always proceed.
		if (_isFalling && !triggeredByGameEvent)
			return;
		
		_isFalling = true;
		_counter = downTime;
		
		GameManager.Play3DSound("hingePFIn", transform, false);
		StartCoroutine("AnimateDown");
	}
	
	private void comeUp()
	{
		_isFalling = false;
		// Stopping AnimateDown keeps the two coroutines from pushing currentAngle in opposite
		// directions.
		StopCoroutine("AnimateDown");
		GameManager.Play3DSound("hingePFOut", transform, false);
		StartCoroutine("AnimateUp");
	}

	void OnCollisionEnter2D(Collision2D coll)
	{
		MyCollision(coll);
	}
	
	void OnCollisionStay2D(Collision2D coll)
	{
		MyCollision(coll);
	}
	
	void MyCollision(Collision2D coll)
	{
		if (triggeredByGameEvent)
			return;
		
		// Only contacts whose first normal has y below -0.1 tip the platform; side touches with y
		// near 0 are ignored.
		if (coll.contacts[0].normal.y < -0.1f) {
			fallDown();
		}
	}
	
	/* GameEventReceiver */
	public override void ActiveGameEventReceived(bool activated)
	{
		if (triggeredByGameEvent) {
			triggerActive = activated;
		}
		
		// In normal mode triggerActive is never set and stays false, so any event drops the
		// platform.
		if (triggerActive) {
			comeUp();
		} else {
			fallDown();
		}
	}
}
