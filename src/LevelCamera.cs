/*
 * Places the level camera each frame at a fixed z. It either follows the player, 3 units higher,
 * or glides with SmoothDamp toward a center set by setFixedCenterPos. An idle timer armed by
 * StartIdleCam slowly narrows the field of view once it runs out; otherwise a narrowed view eases
 * back to the default. Shake adds a shrinking circular offset for positions near the camera, and
 * Awake registers this object in GameManager.levelCamera.
 */
using UnityEngine;

[RequireComponent(typeof(Camera))]
public class LevelCamera : MonoBehaviour {
	
	Vector3 velocity = Vector3.zero;
	
	public Transform myTransform{
		get;
		private set;
	}
	
	public Camera myCamera {
		get;
		private set;
	}
	
	static float zPos = -14f;
	static float fov = 40f;
	static float fovZoomedIn = 20f;

	static float startIdleAfterSec = 20f;
	/// <summary>
	/// float.MaxValue means disarmed; StartIdleCam(true) arms the timer only from this state, so
	/// repeated calls don't restart the countdown.
	/// </summary>
	float _idleCounter = float.MaxValue;
	
	//---
	float shakeCounter = 0f;
	
	public ParticleSystem[] envEffects;

	void Awake () {
		myTransform = transform;
		myCamera = camera;
		GameManager.levelCamera = this;
		_idleCounter = float.MaxValue;
	}
	
	void Start () {
		myCamera.fieldOfView = fov;
		resetFixedCenter();
	}
	
	public void StartIdleCam(bool value) {
		if (value) {
			if (_idleCounter == float.MaxValue) {
				_idleCounter = startIdleAfterSec;
			}
		}
		else {
			_idleCounter = float.MaxValue;
		}
	}
	
	public void PlayEnvEffects(bool play) {
		foreach (ParticleSystem particle in envEffects) {
			if (play) particle.Play();
			else particle.Stop();
		}
	}
	
	Vector3 fixedCenter;
	float moveSpeed;
	float fovVelocity;
	
	bool _isFixedCenter = false;
	
	public void setFixedCenterPos(Vector3 pos, float speed = 1f) {
		fixedCenter = pos;
		_isFixedCenter = true;
		moveSpeed = speed;
	}
	
	public void resetFixedCenter() {
		_isFixedCenter = false;
		velocity = Vector3.zero;
	}
	
	void Update() {
		if (_idleCounter > 0f) {
			// Subtracting a frame time from float.MaxValue leaves float.MaxValue, so a disarmed
			// timer never runs out.
			_idleCounter -= BbTime.deltaTime();
		}
		
		Vector3 camCenter;
		
		if (_isFixedCenter) {
			camCenter = fixedCenter;
		}
		else {
			camCenter = GameManager.player.myTransform.position;
			camCenter.y += 3f;
		}
		
		camCenter.z = zPos;
		
		// This zoom runs only after the idle timer has expired; the y shift is (fieldOfView - 40)
		// / 20, e.g. -0.5 at 30 degrees.
		if (myCamera.fieldOfView > fovZoomedIn && _idleCounter <= 0f) {
			myCamera.fieldOfView = Mathf.SmoothDamp(myCamera.fieldOfView, fovZoomedIn, ref fovVelocity, 3f);
			// hack: make the camera shift a bit up for higher zoom levels
			// to make it feel like its further away
			camCenter.y += (myCamera.fieldOfView - fov) / 20f;
		}
		else if (myCamera.fieldOfView < fov) {
			myCamera.fieldOfView = Mathf.SmoothDamp(myCamera.fieldOfView, fov, ref fovVelocity, 0.5f);
			// hack: make the camera shift a bit up for higher zoom levels
			// to make it feel like its further away
			camCenter.y += (myCamera.fieldOfView - fov) / 20f;
		}
		
		if (shakeCounter > 0f) {
			shakeCounter -= BbTime.deltaTime();
			// The offset moves on a circle whose radius, half the remaining counter, shrinks to
			// zero as the counter runs out.
			camCenter.x += Mathf.Sin(shakeCounter * MyHelper.Pi2) * shakeCounter * 0.5f;
			camCenter.y += Mathf.Cos(shakeCounter * MyHelper.Pi2) * shakeCounter * 0.5f;
		}
		
		if (_isFixedCenter) {
			// The glide freezes while paused but keeps its velocity; resetFixedCenter zeroes it.
			if (!GameManager.isPaused) {
				myTransform.position = Vector3.SmoothDamp(myTransform.position, camCenter, ref velocity, moveSpeed);
			}
		}
		else if (!GameManager.player.isDead || !GameManager.player.wasInstantDead) {
			myTransform.position = camCenter;
		}
		
	}
	
	public void Shake(Vector3 position) {
		float dist = Vector3.Distance(position, myTransform.position);
		// Adding zPos offsets the camera sitting 14 units back; e.g. a raw distance of 15 gives 1,
		// so the shake is min((2 - 1) * 0.3, 1) = 0.3. A weaker shake never shortens a stronger
		// one already running.
		dist += zPos; // the camera placement Z put in
		
		
		if (dist < 2f) {
			dist = Mathf.Min((2f-dist) * 0.3f, 1f);
			shakeCounter = Mathf.Max(shakeCounter, dist);
		}
	}
}
