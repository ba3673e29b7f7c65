/*
 * Base for ground enemies that patrol between the area limits; subclass hooks set their attack
 * range, scares and turn angles. DoFixedUpdate checks ground contact and chooses a state by
 * priority: attack first, then run or walk, then idle. It also keeps the facing inside the area,
 * sets horizontal velocity, jumps when the walker is stuck on the ground, applies its own gravity
 * force and eases the yaw. DoUpdateAlways drains angryLevel and counts down the resurrection
 * timer.
 */
using UnityEngine;

public abstract class WalkerEnemy : Enemy 
{
	public float walkSpeed = 3f;
	public float runSpeed = 6f;
	public float gravity = 35f;
	public float jumpHeight = 3.4f;
	private float maxFallingSpeed = -20f;
	
	/// <summary>
	/// Static, so a laugh, scare or scream by any walker moves this shared time to 40 seconds of
	/// game time later.
	/// </summary>
	protected static float __scareOrScreamNextTime = 0f;
	
	public bool grounded {get; private set;}
	/// <summary>
	/// Starting at float.MaxValue means the first stuck check compares against a far-off x, so it
	/// cannot cause a jump.
	/// </summary>
	private float _oldXPos = float.MaxValue;
	
	private static float __rotateSpeed = 4f;
	public bool isLookingToTheRight {get; protected set;}	
	protected float _realAnglePhase;
	private float currentSpeed;
	
	private float jumpAgainDelay;
	
	private float ressurectionTime;
	
	private float dieXPosition;
	
	private int groundedCheckMask;
	
	private float _rightAngle;
	private float _leftAngle;
	protected abstract float rightLookAngle();
	protected abstract float leftLookAngle();
	protected abstract bool isInAttackDistance();
	protected abstract bool isInScareDistance();
	protected abstract float laughInterval();
	protected abstract void doAdditionalAttackActions();
	protected abstract bool TryToScareOrScream();
	protected abstract void PlayJumpSound();
	
	public override void Awake ()
	{
		base.Awake();

		// Ground checks hit the collision, crate and bridge layers.
		groundedCheckMask = GameManager.CollisionLayerMask | GameManager.CrateLayerMask | GameManager.BridgeLayerMask;
		
		rigidbody2D.gravityScale = 0f;
		ressurectionTime = 0f;
		 
		enemyAnimator.SetBlinkAnim(false);
		
		isLookingToTheRight = true;
		_rightAngle = rightLookAngle();
		_leftAngle = leftLookAngle();
		_realAnglePhase = 0f;
		transform.rotation = Quaternion.Euler(0f, _rightAngle, 0f);
	}
	
	public override void OnDestroy ()
	{
		base.OnDestroy ();
	}
	
	public override void ResetToInitialValues ()
	{
		base.ResetToInitialValues ();

		ressurectionTime = 0f;
		
		enemyAnimator.SetBlinkAnim(false);
		
		isLookingToTheRight = true;
		_realAnglePhase = 0f;
		myTransform.rotation = Quaternion.Euler(0f, _rightAngle, 0f);
	}
	
	private void setLookDirection(bool lookAtPlayer = false)
	{
		if(GameManager.isPaused)
			return;
		
		if(lookAtPlayer)
		{
			isLookingToTheRight = GameManager.player.myTransform.position.x > myTransform.position.x;
		}
		
		if(isLookingToTheRight && myTransform.position.x >= maxAreaPoint.x)
		{
			isLookingToTheRight = false;
		}
		else if(!isLookingToTheRight && myTransform.position.x <= minAreaPoint.x)
		{
			isLookingToTheRight = true;
		}
	}
	
	private void calculateGrounded()
	{		
		Vector3 pos = myTransform.position;
		// Casts 1 unit down from 0.25 above the position: first at the centre, then 0.5 to the
		// right, then 0.5 to the left. Any hit counts as grounded.
		float distance = 1f;
		
		pos.y += 0.25f;
		grounded = Physics2D.Raycast(pos, -Vector2.up, distance, groundedCheckMask);
		
		if(!grounded)
		{
			pos.x += 0.5f;
			grounded = Physics2D.Raycast(pos, -Vector2.up, distance, groundedCheckMask);
			
			if(!grounded)
			{
				pos.x -= 1f;
				grounded = Physics2D.Raycast(pos, -Vector2.up, distance, groundedCheckMask);
			}
		}
	}
	
	protected bool isLookingAtPlayer()
	{
		if(isLookingToTheRight)
		{
			if(GameManager.player.myTransform.position.x > myTransform.position.x)
				return true;
		}
		else
		{
			if(GameManager.player.myTransform.position.x < myTransform.position.x)
				return true;
		}
		
		return false;
	}
	
	protected bool TryToSetState(EnemyState newState)
	{
		if(status == newState)
			return false;
		
		switch(newState)
		{
		case EnemyState.Attack:
			// Attack needs a player that can be damaged, in front of the walker and within the
			// subclass's range.
			if(GameManager.player.canBeDamaged && isLookingAtPlayer() && isInAttackDistance() && setStatus(newState, true, false))
			{
				enemyAnimator.playAnimForState(newState);
				doAdditionalAttackActions();
				return true;
			}
			break;
		case EnemyState.Idle:
			if(setStatus(newState, false, false))
			{
				enemyAnimator.playAnimForState(newState);
				return true;
			}
			break;
		case EnemyState.Walk:
			if(setStatus(newState, false, false))
			{
				enemyAnimator.playAnimForState(newState);
				currentSpeed = walkSpeed;
				return true;
			}
			break;
		case EnemyState.Run:
			if(setStatus(newState, false, false))
			{
				enemyAnimator.playAnimForState(newState);
				currentSpeed = runSpeed;
				return true;
			}
			break;
		case EnemyState.Jump:
			break;
		case EnemyState.Laugh:
		case EnemyState.Scare:
		case EnemyState.Scream:
			if(setStatus(newState, true, false))
			{
				enemyAnimator.playAnimForState(newState);
				__scareOrScreamNextTime = BbTime.passedGameTime + 40f;
				return true;
			}
			break;
		case EnemyState.Dead:
			if(setStatus(newState, true, true))
			{
				enemyAnimator.playAnimForState(newState);
				// Death starts the countdown from deadTime and stores x for pinning.
				// StartHitByShotBehaviour then replaces the countdown with deadTimeSpit.
				ressurectionTime = Enemy.deadTime;
				dieXPosition = myTransform.position.x;
				GameManager.createEnemyDeadAtPosition(myTransform.position + new Vector3(0f, 2f, -1f));
				
				return true;
			}
			break;
		}
		
		return false;
	}
	
	private bool TryToMove()
	{
		// Any anger left makes the walker run at runSpeed instead of walking.
		if(angryLevel > 0)
			TryToSetState(EnemyState.Run);
		else
			TryToSetState(EnemyState.Walk);
		
		return isMoving;
	}
	
	private void UpdateStatus()
	{
		// A dead walker waits out its timer, then tries a scare state. If that fails, the attack,
		// move and idle steps below pick its next state.
		if(status == EnemyState.Dead)
		{
			if(ressurectionTime > 0)
				return;
			TryToScareOrScream();
		}
		
		if(TryToSetState(EnemyState.Attack))
			return;
		
		if(TryToMove())
			return;
		
		TryToSetState(EnemyState.Idle);
	}
	
	private bool isMoving
	{
		get
		{
			return status == EnemyState.Walk 
				|| status == EnemyState.Run
					|| status == EnemyState.Jump;
		}
	}
	
	private bool shouldJump()
	{
		// A grounded walker that moved less than deltaTime*walkSpeed*0.01 since the last check
		// counts as stuck and jumps. For example, at 0.02 s and walkSpeed 3 the threshold is
		// 0.0006 units. After a jump, another is blocked for 1 second.
		float newXPos = myTransform.position.x;
		
		// While airborne or during the delay, the current x is still stored, so the next check
		// compares against a fresh position.
		if(!grounded || jumpAgainDelay > 0f)
		{
			_oldXPos = newXPos;
			return false;
		}
			
		bool res = false;
		if(Mathf.Abs(newXPos - _oldXPos) < BbTime.deltaTime() * walkSpeed * 0.01f)
			res = true;
		
		_oldXPos = newXPos;
		
		if(res)
			jumpAgainDelay = 1f;
		
		return res;
	}
	
	public override void DoFixedUpdate ()
	{
		if(GameManager.isPaused)
			return;
		
		if(jumpAgainDelay > 0)
			jumpAgainDelay -= BbTime.deltaTime();
		
		calculateGrounded();
		UpdateStatus();
		setLookDirection (false);

		if(isMoving)
		{
			float speed = isLookingToTheRight ? currentSpeed : -currentSpeed;
			
			if(shouldJump())
			{
				PlayJumpSound();
				// Launch speed sqrt(2*jumpHeight*gravity) reaches jumpHeight under the added
				// gravity; with 3.4 and 35 it is about 15.4 units per second.
				rigidbody2D.velocity = new Vector2(speed, CalculateJumpVerticalSpeed());
			}
			else
                rigidbody2D.velocity = new Vector2(speed, rigidbody2D.velocity.y);
		}
		else
		{
			rigidbody2D.velocity = new Vector2(0f, rigidbody2D.velocity.y);
		}
		
		// The force is scaled by mass, so the acceleration equals gravity; it stops once downward
		// speed passes 20.
		if(rigidbody2D.velocity.y > maxFallingSpeed)
			rigidbody2D.AddForce(new Vector2(0f, -gravity*rigidbody2D.mass));
		
		
		if(isLookingToTheRight)
		{
			if(_realAnglePhase > 0f)
			{
				// Phase 0 is the right angle and 1 the left; at rotate speed 4, a turn takes 0.25
				// seconds.
				_realAnglePhase -= BbTime.deltaTime() * __rotateSpeed;
				if(_realAnglePhase < 0f)
					_realAnglePhase = 0f;
			}
		}
		else
		{
			if(_realAnglePhase < 1f)
			{
				_realAnglePhase += BbTime.deltaTime() * __rotateSpeed;
				if(_realAnglePhase > 1f)
					_realAnglePhase = 1f;
			}
		}
		
		myTransform.rotation = Quaternion.Euler(0, Mathf.LerpAngle(_rightAngle, _leftAngle, _realAnglePhase), 0);
		
		if(status == EnemyState.Dead)
		{
			// A dead walker can still fall but is held at the x where it died.
			Vector2 vel = myRigidbody2D.velocity;
			vel.x = 0f;
			myRigidbody2D.velocity = vel;
			
			Vector3 pos = myTransform.position;
			pos.x = dieXPosition;
			myTransform.position = pos;
		}
	}
	
	public override void DoUpdateAlways ()
	{
		if(GameManager.isPaused)
			return;
		
		if(angryLevel > 0)
		{
			angryLevel -= BbTime.deltaTime();
			// Anger drains 1 per second and is clamped into 0..10 after each decrease, so a +6
			// lasts 6 seconds of unpaused time.
			angryLevel = Mathf.Clamp(angryLevel, 0, 10f);
		}
		
		if(ressurectionTime > 0)
		{
			ressurectionTime -= BbTime.deltaTime();
			if(ressurectionTime <= 0)
			{
				enemyAnimator.SetBlinkAnim(false);
			}
			else if(ressurectionTime < 3)
			{
				enemyAnimator.SetBlinkAnim(true);
			}
		}
	}
	
	private float CalculateJumpVerticalSpeed()
	{
		return Mathf.Sqrt(2 * jumpHeight * gravity);
	}
	
	public override void StartHitByShotBehaviour ()
	{
		if(status != EnemyState.Dead)
		{
			// A shot kills a living walker and swaps deadTime for deadTimeSpit.
			if(TryToSetState(EnemyState.Dead))
			{
				ressurectionTime = Enemy.deadTimeSpit;
			}
		}
	}
	
	public override void KillMe ()
	{
		PlayerVoice.PlayMock(SpitNRun.Gender.Boy);
		TryToSetState(EnemyState.Dead);
	}
}
