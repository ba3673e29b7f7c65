/*
 * Cannon that fires a ball every shootInterval seconds, counting down in DoFixedUpdateAlways and
 * shooting in DoFixedUpdate; both do nothing while the game is paused.
 */
using UnityEngine;

public class Cannon : DynamicObject {
	public float shootInterval = 5.0f;
	public float shootForce = 500.0f;
	public Transform ShootPosTransform;
	public ParticleSystem muzzleFlash;
	
	protected float nextShotIn = 0.0f;
	protected Animation _animation;

	#region Monobehaviour
	public override void Awake() {
		base.Awake();
		// The first shot comes one full interval after Awake.
		nextShotIn = shootInterval;
		_animation = this.GetComponent<Animation>();
	}

	public override void DoFixedUpdateAlways() {
		if (GameManager.isPaused)
			return;
		
		if (nextShotIn > 0.0f)
			nextShotIn -= BbTime.deltaTime();
	}

	public override void DoFixedUpdate() {
		if (GameManager.isPaused)
			return;

		if (nextShotIn <= 0.0f)
		{
			this.Shoot();
			// The timer restarts even if no ball was created, so a failed shot waits a whole
			// interval.
			nextShotIn = shootInterval;
		}
	}
	#endregion

	private void Shoot()
	{
		CannonBall ball = GameManager.createCannonBall(this.ShootPosTransform);
		if (ball) {
			GameManager.Play3DSound("cannonFire", this.ShootPosTransform, false);
			_animation.Play();
			muzzleFlash.Play(true);
			ball.StartAndSetForce(shootForce);
		}
	}
}
