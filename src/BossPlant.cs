/*
 * Runs a plant boss that surfaces near the player, attacks and sinks again in a loop.
 * DoFixedUpdate starts the playLifeCircle coroutine while no walkway is chosen, and turns the boss
 * toward the player while one is. The coroutine chains SetNextRespawnPosition, Respawn,
 * AttackOrRoar and Hide, each returning how long to wait. The platform is deactivated at Start and
 * activated by SetDead.
 */
using UnityEngine;
using System.Collections;
using SpitNRun;

public class BossPlant : Boss {
	
	private static string _SpawnAnim = "bossC_Show";
	private static string _HideAnim = "bossC_Hide";
	private static string _IdleAnim = "bossC_Idle";
	private static string _DeadAnim= "bossC_Die";
	
	private static string _RoarAnim = "bossC_Roar";
	private static string _AttackLowAnim = "bossC_AttackLow";
	private static string _AttackHighAnim = "bossC_AttackHigh";
	
	private static int _layerDefault = 10;
	private static int _layerDead = 18;
	
	private static float saveWaitTimeStep = 0.5f;
	
	private float targetAngle;
	
	private BossWalkWay currentWay;
	
	private bool lifeCircleRunning;
	
	private static float _rightAngle = 90f;
	private static float _leftAngle = -90f;
	
	public SimpleMovePlatform platform;
	protected CircleColliderController[] colliderControllers;
	
	public ParticleSystem dustParticles;
	public ParticleSystem crackParticles;
	
	bool roarReady = true;
	
	public override void Awake () {
		base.Awake();
		colliderControllers = GetComponents<CircleColliderController>();		
		targetAngle = 0f;
		myTransform.localEulerAngles = new Vector3(0,90,0);
		gameObject.layer = _layerDefault;
		isDead = false;
	}
	
	public override void Start () {
		platform.ActiveGameEventReceived(false);
	}
	
	public override void DoFixedUpdate() {
		if(GameManager.isPaused || isDead)
			return;
		
		// currentWay is null before the first surfacing and after Hide; lifeCircleRunning keeps
		// those gaps from starting a second loop.
		if(currentWay) {
			
			setTargetAngle();
			
			Vector3 newAngle = myTransform.eulerAngles;
			// Turns at most 180 degrees per second, so a full flip takes 1 s.
			newAngle.y = Mathf.MoveTowardsAngle(newAngle.y, targetAngle, 180f * BbTime.deltaTime());
			
			myTransform.eulerAngles = newAngle;
		} else {
			if(!lifeCircleRunning) {
				StartCoroutine("playLifeCircle");
			}
		}
		
		
		
		
	}
	
	public override void DoUpdate() {
		if(GameManager.isPaused)
			return;
		
		base.DoUpdate();
	}
	
	/// <summary>
	/// Picks the walkway whose center is nearest the player by squared distance, moves to a random
	/// point on it and lines the crack and dust effects up on x. Returns 2.5 s of warning before
	/// Respawn, or 0 with an error when there is no walkway.
	/// </summary>
	private float SetNextRespawnPosition() {
		
		Vector2 playerPos = new Vector2(GameManager.player.myTransform.position.x, GameManager.player.myTransform.position.y);
		
		currentWay = null;
		
		float sqrDist;
		float minDist = float.MaxValue;
		
		foreach(BossWalkWay way in BossWalkWay.all) {
			sqrDist = (playerPos - way.center).sqrMagnitude;
			if(sqrDist < minDist) {
				minDist = sqrDist;
				currentWay = way;
			}
		}
		

		if(currentWay) {
			myTransform.position = currentWay.getRandomPoint();
				
			Vector3 crackPos = crackParticles.transform.position;
			crackPos.x = myTransform.position.x;
			crackParticles.transform.position = crackPos;
			
			Vector3 dustPos = dustParticles.transform.position;
			dustPos.x = myTransform.position.x;
			dustParticles.transform.position = dustPos;
			
			setTargetAngle();
			// Faces the player at once instead of turning in DoFixedUpdate.
			myTransform.localEulerAngles = new Vector3(0,targetAngle,0);
				
			GameManager.Play3DSound("boss03Prespawn", myTransform);
				
			crackParticles.Play();		

			return 2.5f;
		}
		else {
			Debug.LogError("No Boss Waypoints");
			return 0f;
		}
	}
	
	private float Respawn() {
		
		if(currentWay) {
			
			setTargetAngle();
			myTransform.localEulerAngles = new Vector3(0,targetAngle,0);
			
			dustParticles.Play();
			animation.Rewind(_SpawnAnim);
			animation.Play(_SpawnAnim);
				
			GameManager.Play3DSound("boss03Spawn", myTransform);
			
			GameManager.levelCamera.Shake(myTransform.position);
			return animation[_SpawnAnim].length;
		}
		else {
			Debug.LogError("No Boss Waypoints");
			return 0f;
		}
	}	
	
	private float Hide() {
		// Clearing currentWay stops the turning in DoFixedUpdate while the boss is hidden.
		currentWay = null;
		
		animation.Rewind(_HideAnim);
		animation.CrossFade(_HideAnim);
			
		dustParticles.Play();
		GameManager.Play3DSound("boss03Spawn", myTransform);

		return animation[_HideAnim].length;
	}
	
	private float AttackOrRoar() {
		
		// A roar needs roarReady and a 50% roll, and it clears roarReady. Any attack sets
		// roarReady again, so two roars never follow each other. Attacks pick low or high at even
		// odds, and the return value is the chosen clip length.
		if(roarReady && Random.value > 0.5f) {
		
			GameManager.Play3DSound("boss03Growl", myTransform);
			
			animation.CrossFade(_RoarAnim);
			roarReady = false;
			return animation[_RoarAnim].length;
			
		}
		else {
		
			GameManager.Play3DSound("boss03Attack", myTransform);
			roarReady = true;
		
			if(Random.value >= 0.5f) {
				
				animation.Rewind(_AttackLowAnim);
				animation.CrossFade(_AttackLowAnim);
				
				return animation[_AttackLowAnim].length;
				
			} else {
				
				animation.Rewind(_AttackHighAnim);
				animation.CrossFade(_AttackHighAnim);
				
				return animation[_AttackHighAnim].length;
				
			}
		}
	}
	
	private void setTargetAngle() {
		if(myTransform.position.x < GameManager.player.myTransform.position.x) {
			targetAngle = _rightAngle;
		} else {
			targetAngle = _leftAngle;
		}
	}
	
	/// <summary>
	/// Waits in 0.5 s slices bracketed by GameManager.syncCoroutine, then waits the remainder; a
	/// zero or negative time skips the slices.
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
	
	private IEnumerator playLifeCircle() {
		lifeCircleRunning = true;
		
		float len = 0f;

		yield return saveWaitForSeconds(3f);

		while(true) {
			
			while(GameManager.player.isDead) {
				yield return saveWaitForSeconds(1f);
			}
			
			//Show the boss
			len = SetNextRespawnPosition();
			yield return saveWaitForSeconds(len);
			
			len = Respawn();
			// Waits one second less than the spawn clip, so the idle crossfade overlaps its end.
			yield return saveWaitForSeconds(len-1f);
			
			
			//wait till the boss is visible
			len = 1f + Random.value * 1f;
			animation.CrossFade(_IdleAnim,1f);
			yield return saveWaitForSeconds(len);
			
			//Attack
			int attackCount = Random.Range(2,5);
			for(int i=0;i<attackCount;i++) {
				len = AttackOrRoar();
				// Cut 0.5 s short so the idle crossfade starts before the attack clip ends.
				yield return saveWaitForSeconds(len-0.5f);
			
				//Idle
				len = 1f + Random.value * 1f;
				animation.CrossFade(_IdleAnim,0.5f);
				yield return saveWaitForSeconds(len);
				
			}
			
			//Hide
			len = Hide();
			// Stays hidden for the hide clip plus 2 to 4 s.
			yield return saveWaitForSeconds(len + 2f + Random.value*2f);
		}
	}
	
	/// <summary>
	/// Ignores repeat calls. Removes child DeadZone components, moves to layer 18, marks colliders
	/// dead, stops the loop and activates the platform.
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
		// Plays the death clip directly, without sound or the checkpoint.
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
