/*
 * Reusable cannon ball: StartAndSetForce wakes it and pushes it off. KillMe hides its mesh, turns
 * off its collider and makes it kinematic, either after ten seconds of unpaused flight or on
 * contact with anything, which also spawns an explosion.
 */
using UnityEngine;

public class CannonBall : DynamicObject {
	
	private float _lifeTime;
	private float _maxLifeTime = 10;
	private CircleCollider2D _coll;
	private GameObject _rendererGameObject = null;

	#region Monobehaviour
	public override void Awake() {
		base.Awake();
		myRigidbody2D = this.GetComponent<Rigidbody2D>();
		_coll = this.GetComponent<CircleCollider2D>();
		// Only the child holding the mesh is hidden on kill, so the ball's own object stays active
		// for reuse.
		_rendererGameObject = this.GetComponentInChildren<MeshRenderer>().gameObject;
		_lifeTime = _maxLifeTime;
	}

	public override void DoFixedUpdateAlways() {
		if (!GameManager.isPaused)
		{
			_lifeTime -= BbTime.deltaTime();
			if (_lifeTime <= 0)
			{
				this.KillMe();
				return;
			}
		}
	}
	#endregion

	public void StartAndSetForce(float force) {
		myRigidbody2D.angularVelocity = 0;
		myRigidbody2D.velocity = Vector2.zero;
		_coll.enabled = true;
		myRigidbody2D.isKinematic = false;
		_lifeTime = _maxLifeTime;
		_rendererGameObject.SetActive(true);

		// The push points along the ball's own negative local x axis, scaled by force.
		myRigidbody2D.AddForce(this.transform.rotation * Vector3.right * -force);
		myRigidbody2D.angularVelocity = 180f;
	}

	private void KillMe() {
		myRigidbody2D.isKinematic = true;
		_coll.enabled = false;
		_lifeTime = _maxLifeTime;
		_rendererGameObject.SetActive(false);
	}


	void OnCollisionStay2D(Collision2D coll) {
		KillMe();
		GameManager.createCannonBallExplosion(this.transform.position);
	}
}
