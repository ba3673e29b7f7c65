/*
 * Runs a dragon boss as a loop of flying passes. A coroutine calls RefreshAction every 0.5 s to
 * choose the next pass, and SetNewCurrentAction places, turns and animates the dragon for that
 * pass. DoUpdate then moves it each frame by moveMultiplier. Hits only count through TookDamage
 * during attack passes, which fly at depth 0. When energy runs out, SetDead stops every coroutine,
 * so DoUpdate drives the fly-up, fall and Dead steps by reading animation time.
 */
using UnityEngine;
using System.Collections;
using SpitNRun;

public class BossDragon : Boss {
	
	private static string _DeathAnim = "bossF_Death";
	private static string _HitAnim = "bossF_Hit";
	private static string _FlyAnim = "bossF_Fly";
	private static string _FlyFireAnim= "bossF_FlyFire";
	
	private static int _layerDefault = 10;
	private static int _layerDead = 10;
	
	private static float saveWaitTimeStep = 0.5f;
	
	private bool lifeCircleRunning;
	protected CircleColliderController[] colliderControllers;
	
	private static float _rightAngle = 90f;
	private static float _leftAngle = -90f;

	private static float _attackYPos = -10;
	private static float _attackXRight = 42;
	private static float _attackXLeft = -25;
	
	private static float _backZPos = 23;
	private static float _backYPos = -10;
	private static float _backXRight = 55;
	private static float _backXLeft = -38;

	private static float _moveUpAmount = 10f;
	private static float _deadYPos = -15.5f;
	private static Vector3 _fixedCenter = new Vector3(9.5f,-13f,0);
	
	public ParticleSystem fireParticles;
	public GameObject completePlanks;
	public GameObject destroyedPlanks;
	public ParticleSystem plankSmoke;
	
	private enum DragonAction {None, AttackRightLeft, AttackLeftRight, BackRightLeft, BackLeftRight, FlyUpBeforeDeath, FallingDown, Dead};
	
	private DragonAction currentAction = DragonAction.None;
	/// <summary>
	/// Chance that a finished attack pass is followed by a back pass; RefreshAction lowers and
	/// resets it.
	/// </summary>
	private float backflyRndValue = 0.5f;
	/// <summary>
	/// Horizontal speed in units per second, set to -6 or +6 per pass; it is 0 until the first
	/// pass, so the None state does not move.
	/// </summary>
	private float moveMultiplier;

	public override void Awake() {
		base.Awake();
		currentAction = DragonAction.None;
		colliderControllers = GetComponents<CircleColliderController>();		
		
		myTransform.localEulerAngles = new Vector3(0,_leftAngle,0);
		gameObject.layer = _layerDefault;
		isDead = false;
		
		completePlanks.SetActive(true);
		destroyedPlanks.SetActive(false);
		
		// Slowed hit animation also sets the length of the fly-up before death, since that phase
		// follows the clip's progress.
		animation[_HitAnim].speed = 0.45f;
	}
	
	public override void Start () {
		if(!lifeCircleRunning) {
			StartCoroutine("playLifeCircle");
		}
		myTransform.localEulerAngles = new Vector3(0,_leftAngle,0);
	}
	
	public override void DoFixedUpdate() {
		if(GameManager.isPaused || isDead)
			return;
	}
	
	public override void DoUpdate() {
		if(GameManager.isPaused)
			return;
		
		Vector3 newPos = myTransform.position;
		
		
		switch(currentAction) {
			
		case DragonAction.FlyUpBeforeDeath: {
				
				// Fraction of the slowed hit clip played, 0 to 1; the dragon rises from y -10 to y
				// 0 over it, e.g. 0.5 gives y -5.
				float newFac = animation[_HitAnim].time / animation[_HitAnim].length;
				newPos.y = _attackYPos + newFac * _moveUpAmount;
				myTransform.position = newPos;

				if(newFac >= 0.99f) {
					SetNewCurrentAction(DragonAction.FallingDown);
				}
			break;
		}
			
		case DragonAction.FallingDown: {
				
				// Fall progress over the first 1.33 s of the death clip. The start height
				// _attackYPos + _moveUpAmount is 0, so the first term is always 0 and y runs from
				// 0 down to -15.5, e.g. newFac 0.5 gives y -7.75; x is pinned to 9.5.
				float newFac = Mathf.Clamp01(animation[_DeathAnim].time / 1.33f);
				
				newPos.y = (_attackYPos + _moveUpAmount) * (newFac-1) + newFac * _deadYPos;
				newPos.z = 0;
				newPos.x = _fixedCenter.x;
				myTransform.position = newPos;
				
				if(newFac >= 1f) {
					SetNewCurrentAction(DragonAction.Dead);
				}
				break;
		}
			
		case DragonAction.Dead: {
			break;
		}
			
		default: {
				// Covers None and the four passes; there is no per-frame bound check, so the
				// dragon keeps flying until a RefreshAction call repositions it.
				newPos.x += moveMultiplier * BbTime.deltaTime();
				myTransform.position = newPos;
				break;
			}
		}
		
		
		// Runs even while dead, but not while paused.
		base.DoUpdate();
	}
	
	
	/// <summary>
	/// Waits in 0.5 s slices bracketed by GameManager.syncCoroutine, then waits the remainder; e.g.
	/// 1.2 s gives two slices plus 0.2 s.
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
	/// Each case snaps the dragon to the start of its phase and stops the fire particles;
	/// currentAction is set after the switch, so None also lands in the default case.
	/// </summary>
	private void SetNewCurrentAction(DragonAction newAction) {
		switch(newAction) {
			
		// Starts at x 42 moving left at 6 per second, reaching the bound -25 after about 11.2 s;
		// with 0.5 s polling it can overshoot by up to 3 units.
		case DragonAction.AttackRightLeft: {
			myTransform.position = new Vector3(_attackXRight,_attackYPos,0);
			myTransform.localEulerAngles = new Vector3(0,_leftAngle,0);
			myTransform.localScale = new Vector3(0.7f,0.7f,0.7f);
			moveMultiplier = -6f;
			animation.Play(_FlyFireAnim);
			EndFire();
			break;
		}
			
		case DragonAction.AttackLeftRight: {
			myTransform.position = new Vector3(_attackXLeft,_attackYPos,0);
			myTransform.localEulerAngles = new Vector3(0,_rightAngle,0);
			// Negative x scale mirrors the model for left-to-right passes.
			myTransform.localScale = new Vector3(-0.7f,0.7f,0.7f);
			moveMultiplier = 6f;
			animation.Play(_FlyFireAnim);
			EndFire();
			break;
		}
			
		case DragonAction.BackRightLeft: {
			// Back passes run from 55 to below -38 or the reverse, 93 units, about 15.5 s.
			myTransform.position = new Vector3(_backXRight,_backYPos,_backZPos);
			myTransform.localEulerAngles = new Vector3(0,_leftAngle,0);
			myTransform.localScale = new Vector3(0.7f,0.7f,0.7f);
			moveMultiplier = -6f;
			animation.Play(_FlyAnim);
			EndFire();
			break;
		}
			
		case DragonAction.BackLeftRight: {
			myTransform.position = new Vector3(_backXLeft,_backYPos,_backZPos);
			myTransform.localEulerAngles = new Vector3(0,_rightAngle,0);
			myTransform.localScale = new Vector3(-0.7f,0.7f,0.7f);
			moveMultiplier = 6f;
			animation.Play(_FlyAnim);
			EndFire();
			break;
		}
			
		case DragonAction.FlyUpBeforeDeath: {
			
			EndFire();
			animation.Play(_HitAnim);			
			
			// The camera hold is the clip length divided by its 0.45 speed, the real play time of
			// the slowed clip.
			GameManager.levelCamera.setFixedCenterPos(_fixedCenter, animation[_HitAnim].length / animation[_HitAnim].speed);
			GameManager.player.isFrozen = true;
			GameManager.hud.Hide(0.5f);
			break;
		}
			
		case DragonAction.FallingDown: {
			
			EndFire();
			myTransform.localEulerAngles = new Vector3(0,180,0);
			animation.Play(_DeathAnim);
			break;
		}
			
		case DragonAction.Dead: {
			EndFire();
			GameManager.levelCamera.Shake(_fixedCenter);
			completePlanks.SetActive(false);
			destroyedPlanks.SetActive(true);
			plankSmoke.Play();
			GameManager.Play3DSound("PlankCrash", myTransform, false);
			// Started after SetDead's StopAllCoroutines, so this coroutine survives and loads the
			// outro 2 s later.
			StartCoroutine(_LoadOutro());
			break;
		}
		
		default: {
			Debug.Log("Unknown Action");
			break;
		}
		}
		
		currentAction = newAction;
	}
	
	private IEnumerator _LoadOutro() {
		yield return new WaitForSeconds(2);
		GameManager.LoadOutro();
	}
	
	private bool isInSoundRange() {

		float dragonX = myTransform.position.x;
		switch(currentAction) {
			case DragonAction.AttackRightLeft:
			case DragonAction.BackRightLeft:
				// Sounds play only before the last 8 units of a pass: x at least -17 when flying
				// left, at most 34 when flying right. Back passes use these same attack bounds.
				return dragonX >= (_attackXLeft + 8);
			
			case DragonAction.AttackLeftRight:
			case DragonAction.BackLeftRight:
				return dragonX <= (_attackXRight - 8);

			default:
				return true;
		}
	
		
	}
	
	private void StartFireSound() {
		if(isInSoundRange()) {
			GameManager.Play3DSound("DragonFire", myTransform, true);
		}
	}
	private void StartFire() {
		if(isInSoundRange()) {
			fireParticles.Play();
			GameManager.Play3DSound("DragonFireLoop", myTransform, true);
		}
	}
	
	private void PlayWing() {
		if(isInSoundRange()) {
			GameManager.Play3DSound("DragonWing", myTransform, true);
		}
	}
	
	private void EndFire() {
		fireParticles.Stop();
	}	
	
	private void RefreshAction() {
		switch(currentAction) {
			
			case DragonAction.None: {
				SetNewCurrentAction(DragonAction.AttackRightLeft);
				break;	
			}
			
			case DragonAction.AttackRightLeft: {
				if(myTransform.position.x < _attackXLeft) {
					// A back pass lowers the chance by 0.25, and an attack followed by another
					// attack resets it to 0.5. From 0.5, two back passes bring the chance to 0, so
					// Random.value can no longer pick a back pass. The next attack pass is then
					// followed by another attack, which resets the chance.
					if(Random.value < backflyRndValue) {
						SetNewCurrentAction(DragonAction.BackLeftRight);
						backflyRndValue -= 0.25f;
					}
					else {
						SetNewCurrentAction(DragonAction.AttackLeftRight);
						backflyRndValue = 0.5f;
					}
				}
				break;	
			}
			
			case DragonAction.AttackLeftRight: {
				if(myTransform.position.x>_attackXRight) {
					if(Random.value < backflyRndValue) {
						SetNewCurrentAction(DragonAction.BackRightLeft);
						backflyRndValue -= 0.25f;
					}
					else {
						SetNewCurrentAction(DragonAction.AttackRightLeft);
						backflyRndValue = 0.5f;
					}
				}
				break;	
			}
			
			// A back pass is always followed by an attack pass from the side where it ended.
			case DragonAction.BackLeftRight: {
				if(myTransform.position.x > _backXRight) {
					SetNewCurrentAction(DragonAction.AttackRightLeft);
				}
				break;	
			}
			
			case DragonAction.BackRightLeft: {
				if(myTransform.position.x < _backXLeft) {
					SetNewCurrentAction(DragonAction.AttackLeftRight);
				}
				break;	
			}
			
			default: {
				break;	
			}
		}
	}
	
	
	private IEnumerator playLifeCircle() {
		lifeCircleRunning = true;
		
		while(true) {
			// While the player is dead, pass changes stop, but DoUpdate keeps moving the dragon.
			while(GameManager.player.isDead) {
				yield return saveWaitForSeconds(1f);
			}
			
			RefreshAction();	
			
			yield return saveWaitForSeconds(0.5f);
		}
	}
	
	
	/// <summary>
	/// Ignores repeat calls. Removes child DeadZone components, marks colliders dead and stops
	/// every coroutine, including the pass loop and any pending wait.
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
		GameManager.hud.HideBossBar();
	}
	
	protected override void _activateMe() {
		SetDead();
		energy = 0;
	}
	
	/// <summary>
	/// Returns false while dead or during a back pass. On the last point of energy, SetDead runs
	/// first so the pass loop cannot override FlyUpBeforeDeath. The level time is logged truncated
	/// to an int, and best results update only when run and level data both exist.
	/// </summary>
	public bool TookDamage() {
		if(isDead)
			return false;

		if(currentAction != DragonAction.AttackLeftRight && currentAction != DragonAction.AttackRightLeft) {
			return false;
		}

		GameManager.Play3DSound("DragonHurt", myTransform, false);
		--energy;
		StartBlink();
		if(energy <= 0) {
			SetDead();
			
			
			SetNewCurrentAction(DragonAction.FlyUpBeforeDeath);
			
			GameManager.Play3DSound("boss03Die", myTransform, false);
			
			LevelData levelData = GameManager.getCurrentLevelData();
			CurrentRunData runData = GameManager.runData;
			if(runData != null && levelData != null) {
				GameManager.LogLevelCompleted(levelData.levelType, (int)runData.levelTime);
				
				levelData.updateBestResults(runData);
			}
		}
		return true;
	}
	
	/// <summary>
	/// Collisions cause no damage here; damage comes only through TookDamage.
	/// </summary>
	public override void DamageCollisionEnter(Collision2D coll) {
	
	}
}
