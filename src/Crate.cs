/*
 * Pushable crate that makes noise. Each fixed step it plays its hit sound and sets crateWasMoved
 * while moving sideways faster than 2 units per second. Collisions play the same sound when the
 * contact point moved, and PlaySlideSound plays the slide sound at most once per slideSoundIV
 * seconds.
 */
using UnityEngine;

[RequireComponent(typeof(Rigidbody2D))]
public class Crate : DynamicObject {
	public string hitSound = "crate";
	public string slideSound = "crateSlide";
	public float slideSoundIV = 0.50f;
	
	protected SingleAudioPlayer aPlayer;
	public Transform shadowTransform;
	
	private float __nextSlideSoundTime = 0.0f;
	
	
	#region MonoBehaviour
	public override void Awake() {
		base.Awake();
		aPlayer = new SingleAudioPlayer(hitSound, 0.25f);
	}
	#endregion


	#region Setter&Getter
	public Vector2 GetRigidPosition()
	{
		return this.myRigidbody2D.position;
	}

	public void UpdatePosition(Vector2 pos)
	{
		this.myRigidbody2D.position = pos;
		this.transform.position = pos;
	}
	#endregion

	#region Physics
	public bool crateWasMoved { get; protected set; }

	public override void DoFixedUpdate() {
		if(Mathf.Abs(this.rigidbody2D.velocity.x) > 2f)
		{
			aPlayer.Play3D(this.transform);
			crateWasMoved = true;
		}
		else
		{
			crateWasMoved = false;
		}

		
		// Resets the shadow's world rotation each step so it stays flat however the crate turns.
		shadowTransform.eulerAngles = new Vector3(90, 0, 0);
	}
	
	void OnCollisionEnter2D(Collision2D collisionInfo) {
		// sidestep various collisions which dont allow replay of sound
		if (collisionInfo.gameObject.GetComponent<SpitNRun.Shot>())
		{
			return;
		}
		if (collisionInfo.gameObject.GetComponentInParent<SpitNRun.Player>())
		{
			return;
		}
		
		{
			Vector2 point = collisionInfo.contacts[0].point;
			// Only a contact more than 0.2 units from the previous one replays the sound, so a
			// crate rubbing on one spot stays quiet.
			if (Vector2.Distance(lastCollisionPoint, point) > 0.2f) {
				aPlayer.Play3D(this.transform);
			}
			lastCollisionPoint = point;
		}
	}

	public void PlaySlideSound()
	{
		if (BbTime.passedGameTime >= __nextSlideSoundTime)
		{
			GameManager.Play3DSound(slideSound, this.transform, false);
			__nextSlideSoundTime = BbTime.passedGameTime + slideSoundIV;
		}
	}

	private Vector2 lastCollisionPoint = Vector2.zero;
	#endregion
} // Crates
