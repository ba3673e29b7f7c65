/*
 * A crate-like ball with two optional behaviours. On snow ground it grows while rolling, up to
 * maxSize. If isMelting, it starts at maxSize and shrinks while any TriggeredFireBurst whose
 * trigger it is inside is bursting, showing melt and smoke particles. It is destroyed 2 seconds
 * after its size drops below 0.1. Each size change rescales the transform and recomputes mass
 * through calcMass. OnCollisionStay2D sets grounded and isSnow, and grounded is cleared at the end
 * of each fixed step.
 */
using System.Collections.Generic;
using UnityEngine;

public class SnowBall : Crate {
	public bool isMelting = false;
	public bool isHeavy = false;

	public string rollSoundName = "snowRoll";
	public float maxSize = 2.0f;

	Projector shadowPrj = null;
	public ParticleSystem meltingParticles;
	public ParticleSystem smokeParticles;

	float _size = 1;

	private Vector3 _initialAnglesMeltParticle;
	private Vector3 _initialAnglesSmokeParticle;

	private AudioObject rollSound;

	bool grounded;
	bool isSnow = false;

	bool markedForDestruction = false;

	List<TriggeredFireBurst> fireBursts = null;

	// Use this for initialization
	override public void Awake () {
		base.Awake();

		if (shadowTransform)
			shadowPrj = shadowTransform.GetComponent<Projector>();

		if (isMelting) {
			_size = maxSize;
			transform.localScale = Vector3.one * _size;
			
			// init particle systems
			meltingParticles.Stop();
			_initialAnglesMeltParticle = meltingParticles.transform.eulerAngles;
			
			smokeParticles.Stop();
			_initialAnglesSmokeParticle = smokeParticles.transform.eulerAngles;
		}

		if (isMelting) {
			fireBursts = new List<TriggeredFireBurst>();
		}

		calcMass();
	}

	void calcMass()
	{
		// Mass scales with size: at size 2 a heavy ball weighs 80 and a normal one 20.
		myRigidbody2D.mass = isHeavy ? _size * 40 : _size * 10;
	}

	void increaseSize()
	{
		// Growth is 0.06 per second, so going from size 1 to 2 takes about 17 seconds of rolling
		// on snow.
		_size += BbTime.deltaTime() * 0.06f;
		if (_size > maxSize)
			_size = maxSize;
		transform.localScale = Vector3.one * _size;
		calcMass();
	}

	void reduceSize()
	{
		// Shrink rate is max(1 - size, 0.25) per second: 0.25 at size 2, 0.5 at size 0.5 and 0.8
		// at size 0.2, so melting speeds up as the ball gets small.
		_size -= BbTime.deltaTime() * Mathf.Max(1.0f - _size, 0.25f);

		// Once marked, later calls take the else branch and clamp the size at 0.01 until the
		// object is gone. The return skips calcMass for the marking frame only.
		if (markedForDestruction == false && _size < 0.1f)
		{
			markedForDestruction = true;
			meltingParticles.Stop();
			smokeParticles.Stop();
			Destroy(gameObject, 2);
			return;
		} else {
			if (_size < 0.01f)
				_size = 0.01f;
			transform.localScale = Vector3.one * _size;
		}

		calcMass();
	}
	
	// Update is called once per frame
	override public void DoUpdate () {
		if (shadowPrj) {
			shadowPrj.orthographicSize = _size * 0.8f;
			// The projector size follows the ball. The offset (1 - size) * 0.8 is -0.8 at size 2,
			// placing the shadow lower.
			shadowTransform.position = transform.position + Vector3.up * (1 - _size) * 0.8f;
			shadowTransform.eulerAngles = new Vector3(90, 0, 0);
		}
		
		if (isMelting) {
			bool isBurning = false;
			// One bursting fire is enough to melt the ball.
			foreach (var fireBurst in fireBursts) {
				if (fireBurst.isBursting) {
					isBurning = true;
					break;
				}
			}

			if (isBurning) {
				if (!meltingParticles.isPlaying && !markedForDestruction) {
					meltingParticles.Play();
				}
				if (!smokeParticles.isPlaying && !markedForDestruction) {
					smokeParticles.Play();
				}
				reduceSize();
			} else {
				meltingParticles.Stop();
				smokeParticles.Stop();
			}
			
			// Resetting the angles each frame holds both particle systems at their initial world
			// orientation while the ball rolls.
			meltingParticles.transform.eulerAngles = _initialAnglesMeltParticle;
			smokeParticles.transform.eulerAngles = _initialAnglesSmokeParticle;
			// Smoke grows with the ball: size 2 gives a start size of 1.0, and size 0.4 gives 0.6.
			smokeParticles.startSize = 0.5f + _size * 0.25f;
		}
	}

	override public void DoFixedUpdate ()
	{
		float vel = Mathf.Abs(myRigidbody2D.velocity.x);
		if (grounded && vel > 0.2f) {
			// crateWasMoved is true only while the ball is grounded and rolling.
			crateWasMoved = true;
			if (rollSound == null) {
				rollSound = GameManager.Play3DSound(rollSoundName, myTransform, false);
			}
			
			if (isSnow && _size < maxSize) {
				increaseSize();
			}
		} else {
			crateWasMoved = false;
			if (rollSound != null) {
				rollSound.Stop(0.5f);
				rollSound = null;
			}
		}

		grounded = false;
	}


	void OnTriggerEnter2D (Collider2D other) {
		if (isMelting) {
			TriggeredFireBurst fireBurst = other.gameObject.GetComponent<TriggeredFireBurst>();
			// The Contains check keeps each fire in the list once, even when several of its
			// colliders enter.
			if (fireBurst != null && !fireBursts.Contains(fireBurst)) {
				fireBursts.Add(fireBurst);
			}
		}
	}

	void OnTriggerExit2D (Collider2D other) {
		if (isMelting) {
			TriggeredFireBurst fireBurst = other.gameObject.GetComponent<TriggeredFireBurst>();
			fireBursts.Remove(fireBurst);
		}
	}

	void OnCollisionEnter2D(Collision2D collisionInfo)
	{
		// A melting ball never plays the impact sound.
		if (isMelting)
			return;

		if (collisionInfo.gameObject.GetComponent<SpitNRun.Shot>())
			return;
		if (collisionInfo.gameObject.GetComponentInParent<SpitNRun.Player>())
			return;

		aPlayer.Play3D(transform);
	}

	void OnCollisionStay2D(Collision2D collisionInfo)
	{
		if (collisionInfo.contacts.Length>0)
		{
			var normal = collisionInfo.contacts[0].normal;
			if (normal.y > 0.5f)
			{
				grounded = true;
				SpitNRun.Ground ground = collisionInfo.collider.GetComponent<SpitNRun.Ground>(); 
				if (ground != null && ground.type == SpitNRun.GroundType.Snow)
				{
					isSnow = true;
				} else 
				{
					isSnow = false;
				}
			}
		}
	}
}
