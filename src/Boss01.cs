/*
 * A walking boss driven by a looping coroutine. After two seconds it steps forward four times,
 * possibly attacking after each step while it faces the player, and then turns around. Walking
 * moves the rigidbody along x in the facing direction, shakes the camera and plays footsteps.
 * Turning blends the y rotation between +90 and -90 over ten seconds. A shot costs energy only
 * when the collision's relative x velocity matches the side the boss faces; at zero energy the
 * boss dies, opens its door, hides the boss bar and triggers the finish checkpoint.
 */
using UnityEngine;
using System.Collections;
using SpitNRun;

public class Boss01 : Boss {

	private float walkSpeed;
	
	private static string _WalkAnim = "bossA_Walk";
	private static string _Attack01Anim = "bossA_Attack01";
	private static string _Attack02Anim = "bossA_Attack03";
	private static string _Attack03Anim = "bossA_Attack04";
	private static string _DeadAnim = "bossA_Dead";
	
	private SingleAudioPlayer walkPlayer;
	private SingleAudioPlayer scarePlayer;
	public BossDoor door;
	
	private bool lifeCircleRunning = false;
	
	private static float _rightAngle = 90;
	private static float _leftAngle = -90;
	/// <summary>
	/// The sign of targetAngle sets the walk direction in DoFixedUpdate: positive moves toward +x.
	/// </summary>
	private float targetAngle = _rightAngle;
	private float srcAngle = _rightAngle;
	private float turnPhase = 1;
	
	// Use this for initialization
	public override void Awake () {
		base.Awake();
		

		animation[_WalkAnim].speed = 0.1f;
		animation[_Attack01Anim].speed = 0.1f;
		animation[_Attack02Anim].speed = 0.1f;
		animation[_Attack03Anim].speed = 0.1f;
		animation[_DeadAnim].speed = 0.2f;
		
		animation[_WalkAnim].wrapMode = WrapMode.Loop;
		animation[_Attack01Anim].wrapMode = WrapMode.Loop;
		animation[_Attack02Anim].wrapMode = WrapMode.Loop;
		animation[_Attack03Anim].wrapMode = WrapMode.Loop;
		animation[_DeadAnim].wrapMode = WrapMode.ClampForever;
		
		myTransform.localEulerAngles = new Vector3(0,90,0);
		targetAngle = _rightAngle;
		srcAngle = _rightAngle;
		turnPhase = 1;
		
		walkPlayer = new SingleAudioPlayer("boss01Walk", 2.1f);
		scarePlayer = new SingleAudioPlayer("boss01Scare", 5);
		isDead = false;
	}
	
	public override void DoFixedUpdate () {
		if(GameManager.isPaused) {
			return;
		}
		if(walkSpeed > 0 && !isDead) {
			// For example, a walkSpeed of 0.5 while facing left moves x by -0.5 times deltaTime
			// each step.
			float diff = (targetAngle > 0 ? 1 : -1) * walkSpeed * BbTime.deltaTime();
			rigidbody2D.MovePosition(new Vector2(myTransform.position.x + diff , myTransform.position.y));
			walkPlayer.Play3D(myTransform);
			
			GameManager.levelCamera.Shake(myTransform.position);
		}
	}
	
	// Update is called once per frame
	public override void DoUpdate () {
		if(GameManager.isPaused) {
			return;
		}
		base.DoUpdate();
		if(!isDead) {
			if(!lifeCircleRunning) {
				// lifeCircleRunning is set on the coroutine's first run, so only one instance is
				// started. Starting it by name lets SetDead stop it with StopCoroutine.
				StartCoroutine("playLifeCircle");
			}
			if(turnPhase < 1) {
				// At 0.1 per second, turnPhase goes from 0 to 1 in ten seconds, which matches the
				// 10 that Turn returns.
				turnPhase += BbTime.deltaTime() * 0.1f;
				walkPlayer.Play3D(myTransform);
			}
			
			float angle = Mathf.LerpAngle(srcAngle, targetAngle, turnPhase);
			
			
			myTransform.eulerAngles = new Vector3(0, angle, 0);

			scarePlayer.Play3D(myTransform);

		}
	}
	
	
	private float StepForward() {
		walkSpeed = 0;
		// The boss stands still for two seconds while the walk clip cross-fades in, then walks at
		// 0.5.
		StartCoroutine(setWalkSpeedAfterSec(0.5f, 2));
		animation.CrossFade(_WalkAnim, 2, PlayMode.StopAll);
		// Dividing the clip length by the 0.1 speed set in Awake gives the clip's real duration in
		// seconds, which the caller waits out.
		return animation[_WalkAnim].length / 0.1f;
	}
	
	private float Attack() {
		walkSpeed = 0;
		string scarePhase;
		// Random.Range with int arguments excludes the upper bound, so each of the three attacks
		// is picked with equal chance.
		switch(Random.Range(0, 3)) {
		case 0:
			scarePhase = _Attack01Anim;
			break;
		case 1:
			scarePhase = _Attack02Anim;
			break;
		default:
			scarePhase = _Attack03Anim;
			break;
		}
		animation.CrossFade(scarePhase, 2, PlayMode.StopAll);
		GameManager.Play3DSound("boss01Attack", myTransform, false);
		GameManager.Play3DSound("boss01Swing", myTransform, false);
		GameManager.Play3DSound("boss01GroundHit", myTransform, false);
		return animation[scarePhase].length / 0.1f;
	}
	
	private bool isLookingAtPlayer() {
		// The boss counts as facing right when its y angle is within 90° of +90. It then sees the
		// player only if the player is further right, and the mirrored test applies when it faces
		// left.
		if(Mathf.Abs(Mathf.DeltaAngle(myTransform.eulerAngles.y, _rightAngle)) < 90) {
			if(myTransform.position.x < GameManager.player.myTransform.position.x) {
				return true;
			}
		}
		else {
			if(myTransform.position.x > GameManager.player.myTransform.position.x) {
				return true;
			}
		}
		return false;
	}
	
	
	private float Turn() {
		if(Mathf.Abs(Mathf.DeltaAngle(myTransform.eulerAngles.y, _rightAngle)) < 90) {
			targetAngle = _leftAngle;
		}
		else {
			targetAngle = _rightAngle;
		}
		
		srcAngle = myTransform.eulerAngles.y;
		// Setting turnPhase to 0 restarts the blend from the current angle, which DoUpdate
		// advances each frame.
		turnPhase = 0;
		walkSpeed = 0;
		animation.CrossFade(_WalkAnim, 2, PlayMode.StopAll);
		return 10;
	}
	
	private IEnumerator setWalkSpeedAfterSec(float speed, float afterSeconds) {
		yield return saveWaitForSeconds(afterSeconds);
		walkSpeed = speed;
	}
	
	private Coroutine saveWaitForSeconds(float time) {
		return StartCoroutine(__saveWait(time));
	}
	
	private IEnumerator __saveWait(float time) {
		float stepTime = 0.5f;
		// For example, time 1.7 gives 3 half-second waits, each wrapped by syncCoroutine calls,
		// followed by a final 0.2-second wait.
		int steps = Mathf.FloorToInt(time / stepTime);
		for(int i = 0; i < steps; i++) {
			yield return GameManager.syncCoroutine();
			yield return new WaitForSeconds(stepTime);
			yield return GameManager.syncCoroutine();
		}
		yield return new WaitForSeconds(time - steps * stepTime);	
	}
	
	private IEnumerator playLifeCircle() {
		lifeCircleRunning = true;
		yield return saveWaitForSeconds(2);
		while(true) {
			for(int i = 0; i < 4; i++) {
				float len = StepForward();
				yield return saveWaitForSeconds(len);
				// Each step allows up to two attacks: the first with a 75% chance and the second
				// with a 30% chance, both only while the boss faces the player.
				if(Random.value > 0.25f && isLookingAtPlayer()) {
					len = Attack();
					yield return saveWaitForSeconds(len);
				}
				if(Random.value > 0.7f && isLookingAtPlayer()) {
					len = Attack();
					yield return saveWaitForSeconds(len);
				}
			}
			float length = Turn();
			yield return saveWaitForSeconds(length);
		}
	}
	
	
	private void SetDead() {
		// The early return means the door, boss bar and coroutine teardown happen only once.
		if(isDead) {
			return;
		}
		DeadZone[] zones = GetComponentsInChildren<DeadZone>();
		foreach(DeadZone zone in zones) {
			Destroy(zone);
		}
		isDead = true;
		walkSpeed = 0;
		StopCoroutine("playLifeCircle");
		lifeCircleRunning = false;
		door.Open();
		GameManager.hud.HideBossBar();
	}
	
	protected override void _activateMe () {
		// Puts the boss straight into its dead pose with zero energy. Unlike a lethal hit, it
		// plays no death sound, does not trigger the checkpoint, and plays the dead clip without a
		// cross-fade.
		simulateAlways = true;
		
		SetDead();
		energy = 0;
		animation.Play(_DeadAnim);
	}
	
	public override void DamageCollisionEnter(Collision2D coll) {
		if(isDead) {
			return;
		}
		SpitNRun.Shot shot = coll.gameObject.GetComponent<SpitNRun.Shot>();
		if(shot != null) {
			// The 45° window means a hit counts only when the boss is close to fully facing one
			// side rather than mid-turn, and only when the relative x velocity has the sign tied
			// to that side.
			if(Mathf.Abs(Mathf.DeltaAngle(myTransform.eulerAngles.y, _rightAngle)) < 45 && coll.relativeVelocity.x > 0 ||
				Mathf.Abs(Mathf.DeltaAngle(myTransform.eulerAngles.y, _leftAngle)) < 45 && coll.relativeVelocity.x < 0) {
				GameManager.Play3DSound("boss01Hurt", myTransform, false);
				energy -= 1;
				StartBlink();
				if(energy <= 0) {
					SetDead();
					GameManager.Play3DSound("boss01Dead", myTransform, false);
					animation.CrossFade(_DeadAnim, 0.5f, PlayMode.StopAll);
					
					finishCheckpoint.TriggerPointActivation();
				}
			}
		}
	}
}
