/*
 * Slides a platform along moveVector between inPos and outPos: an activating event moves it out
 * and a deactivating event moves it in, over duration seconds. lerpPos holds progress from 0 (in)
 * to 1 (out), so reversing mid-move continues from the current point. Each frame of movement
 * stores the XY displacement in __moveDir, which moveDirection returns and which is zeroed when a
 * move finishes.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(Rigidbody2D))]
public class SimpleMovePlatform : SpitNRun.Platform {
	// config
	public string inSoundName;
	public string outSoundName;

	public Vector3 moveVector = Vector3.up;
	public float duration = 1.0f;
	public Vector3 rotateSpeed = Vector3.zero;
	public bool invert;

	private Vector3 inPos;
	private Vector3 outPos;

	private float lerpPos;
	private float speed;

	private Vector2 __moveDir = Vector2.zero;
	
	override public void Awake()
	{
		base.Awake ();
		
		// An inverted platform is placed at its out position and moved to inPos. Placed at the
		// origin with moveVector (0,1,0), it starts at y 1, and activation lowers it.
		if (invert) {
			outPos = myTransform.position;
			inPos = outPos + moveVector;
			myTransform.position = inPos;
		} else {
			inPos = myTransform.position;
			outPos = inPos + moveVector;
		}
		
		lerpPos = 0.0f;
		
		// Duration 2 gives speed 0.5, so a full move takes 2 seconds of BbTime and a partial
		// reversal proportionally less.
		speed = 1.0f / duration;
	}

	public override void ResetToInitialValues ()
	{
		base.ResetToInitialValues ();
		
		lerpPos = 0.0f;
		myTransform.position = inPos;
		__moveDir = Vector2.zero;
	}
	
	public void MoveOut()
	{
		// Stopping every coroutine leaves only the new animation driving lerpPos.
		StopAllCoroutines();
		StartCoroutine("AnimateOut");
		

		if (outSoundName != null && outSoundName.Length > 0) {
			GameManager.Play3DSound(outSoundName, myTransform, false);
		}
	}

	public void MoveIn()
	{
		StopAllCoroutines();
		StartCoroutine("AnimateIn");
		
		if (inSoundName != null && inSoundName.Length > 0) 
		{
			GameManager.Play3DSound(inSoundName, myTransform, false);
		}
	} 

	IEnumerator AnimateOut()
	{
		while (lerpPos < 1.0f) {
			lerpPos += BbTime.deltaTime() * speed;
			lerpPos = Mathf.Clamp01(lerpPos);
			// The position before the step is kept to compute this frame's XY displacement; z is
			// dropped by the Vector2.
			__moveDir = myTransform.position;
			myTransform.position = Vector3.Lerp(inPos, outPos, lerpPos);
			__moveDir.x = myTransform.position.x - __moveDir.x;
			__moveDir.y = myTransform.position.y - __moveDir.y;
			yield return null;
		}
		__moveDir = Vector2.zero;
	}
	
	IEnumerator AnimateIn()
	{
		while (lerpPos > 0.0f) {
			lerpPos -= BbTime.deltaTime() * speed;
			lerpPos = Mathf.Clamp01(lerpPos);
			__moveDir = myTransform.position;
			myTransform.position = Vector3.Lerp(inPos, outPos, lerpPos);
			__moveDir.x = myTransform.position.x - __moveDir.x;
			__moveDir.y = myTransform.position.y - __moveDir.y;
			yield return null;
		}
		__moveDir = Vector2.zero;
	}

	public override Vector2 moveDirection()
	{
		return __moveDir;
	}

	public override void DoUpdate () {
		if (GameManager.isPaused) {
			return;
		}

		myTransform.Rotate(rotateSpeed * BbTime.deltaTime());
	}

	public override void ActiveGameEventReceived(bool activated)
	{
		if (activated) {
			MoveOut();
		} else {
			MoveIn();
		}
	}

	public override void OnDrawGizmosSelected() {
		base.OnDrawGizmosSelected();
		Gizmos.color = new Color(1.0f, 0.0f, 1.0f, 1.0f);
		Gizmos.DrawLine(transform.position, transform.position+this.moveVector);
	}
}
