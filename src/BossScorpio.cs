/*
 * Runs a scorpion boss that walks along a walkway, keeps turning to face the player and attacks at
 * random intervals. DoFixedUpdate advances the walk, turns the body and counts down the timers.
 * The playLifeCircle coroutine calls Move every 0.5 s. Once the attack timer runs out and the body
 * faces the player, it runs a hand attack or a two-part tail attack. Attacks stop the walk by
 * clearing isMoving, and the next Move call resumes it.
 */
using UnityEngine;
using System.Collections;
using SpitNRun;

public class BossScorpio : Boss {

	private static string _WalkAnim = "bossD_Walk";
	private static string _AttackHandAnim = "bossD_AttackHand";
	private static string _DeadAnim= "bossD_Die";
	
	private static string _AttackStartAnim = "bossD_AttackTailStart";
	private static string _AttackEndAnim = "bossD_AttackTailEnd";
	
	private static int _layerDefault = 10;
	private static int _layerDead = 10;
	
	private static float saveWaitTimeStep = 0.5f;
	
	private float targetAngle;

	private bool lifeCircleRunning;
	
	private static float _rightAngle = 90f;
	private static float _leftAngle = -90f;
	
	private bool isMoving;
	private bool isLocked;

	private float nextChange;
	private float nextAttackIn;
	
	public BossWalkWay walkway;
	
	public SimpleMovePlatform platform;
	protected CircleColliderController[] colliderControllers;
	
	private float moveSpeed = 1f;
	
	
	public bool startsLeft = true;
	
	public override void Awake () {
		base.Awake();
		colliderControllers = GetComponents<CircleColliderController>();		
		targetAngle = 0f;
		myTransform.localEulerAngles = new Vector3(0,90,0);
		gameObject.layer = _layerDefault;
		isDead = false;
		
		resetAttackCounter();
		
		
		if(startsLeft) {
			walkway.SetToLeftPos();
		} else {
			walkway.SetToRightPos();
		}
		
	}
	
	public override void Start () {
		if(!lifeCircleRunning) {
			StartCoroutine("playLifeCircle");
		}
		myTransform.localEulerAngles = new Vector3(0,90,0);
	}
	
	public override void DoFixedUpdate() {
		if(GameManager.isPaused || isDead)
			return;
		
		
		setTargetAngle();
		// Rotation is frozen while a tail attack holds isLocked.
		if(!isLocked) {
			Vector3 newAngle = myTransform.eulerAngles;
			newAngle.y = Mathf.MoveTowardsAngle(newAngle.y, targetAngle, 180f * BbTime.deltaTime());
			myTransform.eulerAngles = newAngle;
		}
		
		if(isMoving) {
			
			bool reachedEnd;
			// autoMove takes a distance of deltaTime times moveSpeed; at the end of the walkway,
			// zeroing nextChange forces a new speed and direction roll in Move.
			Vector2 newPos = walkway.autoMove(BbTime.deltaTime() * moveSpeed, out reachedEnd);
			
			myTransform.position = newPos;
			if(reachedEnd) {
				nextChange = 0f;
				Move();
			}
		}
		
		nextChange -= BbTime.deltaTime();
		nextAttackIn -= BbTime.deltaTime();
		
	}
	
	public override void DoUpdate() {
		if(GameManager.isPaused)
			return;
		
		base.DoUpdate();
	}

	private void resetAttackCounter() {
		nextAttackIn = Random.Range(1f,5f);
	}
	
	private void setTargetAngle() {
		if(myTransform.position.x < GameManager.player.myTransform.position.x) {
			targetAngle = _rightAngle;
		} else {
			targetAngle = _leftAngle;
		}
	}
	
	private void Move() {

		if(!isMoving) {
			animation.CrossFade(_WalkAnim, 0.5f);
			nextChange = 0f;
		}
		
		isMoving = true;
		
		// Rolls a speed of 1 to 4 and sets the walk clip speed to 0.333 times that, e.g. speed 3
		// gives about 1.0. The clip plays backward when the body faces away from the walking
		// direction.
		if(nextChange <= 0f) {
			//Change speed/animspeed
			moveSpeed = Random.Range(1f,4f);
			float newAnimSpeed = 0.333f * moveSpeed;
			
			if(walkway.isMovingLeft) {
				if(targetAngle == _rightAngle) {
					newAnimSpeed *= -1;
				}
			} else {
				if(targetAngle == _leftAngle) {
					newAnimSpeed *= -1;
				}
			}
			animation[_WalkAnim].speed = newAnimSpeed;
		}
	}
	
	private float AttackHand() {
		// Starts only while walking and returns the wait: the clip length minus 0.5 s, or 0 when
		// not walking.
		if(isMoving) {
			isMoving = false;
			GameManager.Play3DSound("boss03Attack", myTransform);
			animation.Rewind(_AttackHandAnim);
			animation.CrossFade(_AttackHandAnim);
			
			return animation[_AttackHandAnim].length -0.5f;
		}
		return 0f;
	}
	
	private float AttackTailStart() {
		if(isMoving) {
			isMoving = false;
			// Locks rotation and holds the pose 1.2 s past the start clip.
			isLocked = true;
			GameManager.Play3DSound("boss03Attack", myTransform);
			animation.Rewind(_AttackStartAnim);
			animation.CrossFade(_AttackStartAnim);

			return animation[_AttackStartAnim].length + 1.2f;
		}
		return 0f;
	}
	
	
	/// <summary>
	/// Runs even when AttackTailStart returned 0, and always clears isLocked.
	/// </summary>
	private float AttackTailEnd() {

		isMoving = false;
		isLocked = false;
		animation.Rewind(_AttackEndAnim);
		animation.CrossFade(_AttackEndAnim);
		
		return animation[_AttackEndAnim].length - 0.5f;
	}
	
	
	
	/// <summary>
	/// Waits in 0.5 s slices bracketed by GameManager.syncCoroutine, plus a final remainder.
	/// </summary>
	private Coroutine saveWaitForSeconds(float time) {
        return StartCoroutine(__saveWait(time));
    }
	
    private IEnumerator __saveWait(float time) {
		int steps = Mathf.FloorToInt(time/saveWaitTimeStep);
		for(int i=0;i<steps;i++) {
			yield return GameManager.syncCoroutine();
			yield return new WaitForSeconds(saveWaitTimeStep);
			yield return GameManager.syncCoroutine();
		}
		yield return new WaitForSeconds(time-(steps*saveWaitTimeStep));
    }

	
	/// <summary>
	/// True only when the facing matches targetAngle within float tolerance, i.e. after the turn
	/// toward the player is complete.
	/// </summary>
	private bool isAligned() {
		return Mathf.Approximately(Mathf.DeltaAngle(myTransform.eulerAngles.y,targetAngle),0f);
	}
	
	private IEnumerator playLifeCircle() {
		lifeCircleRunning = true;
		while(true) {
			
			while(GameManager.player.isDead) {
				yield return saveWaitForSeconds(1f);
			}
			
			Move();
			
			// nextAttackIn counts down in DoFixedUpdate and is rerolled to 1 to 5 s after each
			// attack.
			if(nextAttackIn <= 0f && isAligned()) {
				
				if(Random.value < 0.5f) {
					
					//Attack Hand
					yield return saveWaitForSeconds(AttackHand());
					
					
				} else {
					//Attack Tail start
					yield return saveWaitForSeconds(AttackTailStart());
					//Attack Tail end	
					yield return saveWaitForSeconds(AttackTailEnd());
				}
				resetAttackCounter();			
			}
			
			yield return saveWaitForSeconds(0.5f);
		}
	}
	
	
	/// <summary>
	/// Ignores repeat calls. Removes child DeadZone components, marks colliders dead, stops the
	/// loop and activates the platform.
	/// </summary>
	private void SetDead() {
		if(isDead)
			return;
		
		DeadZone[] childs = GetComponentsInChildren<DeadZone>();
		foreach(DeadZone dead in childs) {
			Destroy(dead);
		}
		
		gameObject.layer = _layerDead;
		isDead = true;
		foreach(CircleColliderController circle in colliderControllers) {
			circle.SetDead(true);
		}
		StopAllCoroutines();
		lifeCircleRunning = false;
		
		platform.ActiveGameEventReceived(true);
		GameManager.hud.HideBossBar();
	}
	
	protected override void _activateMe() {
		SetDead();
		energy = 0;
		animation.Play(_DeadAnim);
	}

	/// <summary>
	/// Only colliders carrying a Shot cost energy; the last hit plays the death clip over all
	/// others and triggers finishCheckpoint.
	/// </summary>
	public override void DamageCollisionEnter(Collision2D coll) {
		if(isDead)
			return;
		
		Shot shot = coll.gameObject.GetComponent<Shot>();
		if(shot != null) {
			GameManager.Play3DSound("boss03Hurt", myTransform);
			--energy;
			StartBlink();
			if(energy <= 0) {
				SetDead();
				GameManager.Play3DSound("boss03Die", myTransform);
				
				animation.CrossFade(_DeadAnim, 0.5f, PlayMode.StopAll);
				finishCheckpoint.TriggerPointActivation();
			}
		}
	}
}
