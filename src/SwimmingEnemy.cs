/*
 * Base for enemies that swim back and forth between the area limits, bobbing around their starting
 * height. Each DoFixedUpdate picks the state: Walk, unless the swimmer is dead with time still
 * left on its timer. It then flips the facing at the area edges, sets horizontal velocity, adds
 * its own gravity force and eases the yaw between the subclass's right and left angles. Finally it
 * either bobs the swimmer or, while dead, pins its x. DoFixedUpdateAlways counts down the
 * resurrection timer and drives blinking.
 */
using UnityEngine;

public abstract class SwimmingEnemy : Enemy 
{
	public float swimSpeed = 3f;
	public float gravity = 0.1f;
	/// <summary>
	/// The extra gravity force is added only while velocity.y is above this limit.
	/// </summary>
	private float maxFallingSpeed = -10f;
	public float jumpWaveHeight = 0.4f;

	private static float __rotateSpeed = 4f;
	public bool isLookingToTheRight {get; private set;}
	/// <summary>
	/// 0 means fully facing right and 1 fully facing left; each step moves it toward the current
	/// facing.
	/// </summary>
	private float _realAnglePhase;

	private float currentSpeed;
	
	private float ressurectionTime;
	
	private float dieXPosition;
	
	public ParticleSystem splashParticleSystem;
	
	private float _rightAngle;
	private float _leftAngle;
	protected abstract float rightLookAngle();
	protected abstract float leftLookAngle();
	
	public override void Awake ()
	{
		base.Awake();
		
		rigidbody2D.gravityScale = 0f;
		ressurectionTime = 0f;
		 
		enemyAnimator.SetBlinkAnim(false);
		
		isLookingToTheRight = true;
		_rightAngle = rightLookAngle();
		_leftAngle = leftLookAngle();
		_realAnglePhase = 0f;
		// The bob swings around this y, which is captured once in Awake.
		_defaultYPos = myTransform.position.y;
		myTransform.rotation = Quaternion.Euler(0f, _rightAngle, 0f);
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
		
		// Reaching maxAreaPoint or minAreaPoint flips the facing, so the swimmer patrols between
		// the two.
		if(isLookingToTheRight && myTransform.position.x >= maxAreaPoint.x)
		{
			isLookingToTheRight = false;
		}
		else if(!isLookingToTheRight && myTransform.position.x <= minAreaPoint.x)
		{
			isLookingToTheRight = true;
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
		// Asking for the current state returns false, so a swimmer already in Walk gets no repeat
		// setup.
		if(status == newState)
			return false;
		
		switch(newState)
		{
		case EnemyState.Walk:
			if(setStatus(newState, false, false))
			{
				enemyAnimator.playAnimForState(newState);
				currentSpeed = swimSpeed;
				myRigidbody2D.gravityScale = 0f;
				splashParticleSystem.Play(true);
				return true;
			}
			break;
		case EnemyState.Dead:
			if(setStatus(newState, true, true))
			{
				enemyAnimator.playAnimForState(newState);
				ressurectionTime = Enemy.deadTime;
				dieXPosition = myTransform.position.x;
				GameManager.createEnemyDeadAtPosition(myTransform.position + new Vector3(0f, 2f, -1f));
				
				// On death, Rigidbody2D gravity is switched on at the small gravity value so the
				// body sinks, and the splash stops.
				myRigidbody2D.gravityScale = gravity;
				splashParticleSystem.Stop(true);
				return true;
			}
			break;
		}
		
		return false;
	}
	
	private bool TryToMove()
	{
			// Swimmers only use Walk and Dead, so moving just means trying to enter Walk.
			TryToSetState(EnemyState.Walk);
		return isMoving;
	}
	
	private void UpdateStatus()
	{
		if(status == EnemyState.Dead)
		{
			if(ressurectionTime > 0)
				return;
		}
		
		if(TryToMove())
			return;
	}
	
	private bool isMoving
	{
		get
		{
			return status == EnemyState.Walk;
		}
	}
	
	
	public override void DoFixedUpdate ()
	{
		if(GameManager.isPaused)
			return;
		
		UpdateStatus();
		setLookDirection (false);

		if(isMoving)
		{
			float speed = isLookingToTheRight ? currentSpeed : -currentSpeed;
			myRigidbody2D.velocity = new Vector2(speed, myRigidbody2D.velocity.y);
		}
		else
		{
			myRigidbody2D.velocity = new Vector2(0f, myRigidbody2D.velocity.y);
		}
		
		// Adds -gravity*mass each step until the swimmer falls faster than maxFallingSpeed (-10).
		if(rigidbody2D.velocity.y > maxFallingSpeed)
			rigidbody2D.AddForce(new Vector2(0f, -gravity*rigidbody2D.mass));
		
		
		if(!isLookingToTheRight)
		{
			if(_realAnglePhase < 1f)
			{
				// At rotate speed 4, a full turn takes 0.25 seconds of unpaused time.
				_realAnglePhase += BbTime.deltaTime() * __rotateSpeed;
				if(_realAnglePhase > 1f)
					_realAnglePhase = 1f;
			}
		}
		else
		{
			if(_realAnglePhase > 0f)
			{
				_realAnglePhase -= BbTime.deltaTime() * __rotateSpeed;
				if(_realAnglePhase < 0f)
					_realAnglePhase = 0f;
			}
		}
		
		myTransform.rotation = Quaternion.Euler(0, Mathf.LerpAngle(_rightAngle, _leftAngle, _realAnglePhase), 0);
		
		if(status == EnemyState.Dead)
		{
			// While dead, horizontal velocity is cancelled and x is snapped back to dieXPosition,
			// so only vertical motion remains.
			Vector2 vel = myRigidbody2D.velocity;
			vel.x = 0f;
			myRigidbody2D.velocity = vel;
			
			Vector3 pos = myTransform.position;
			pos.x = dieXPosition;
			myTransform.position = pos;
		}
		else
		{
			// yPhase advances 6 radians per second and wraps at 2π. With jumpWaveHeight 0.4, y
			// swings 0.4 above and below the base once every 1.05 seconds or so.
			yPhase += BbTime.deltaTime() * 6f;
			if(yPhase > MyHelper.Pi2)
				yPhase -= MyHelper.Pi2;
			
			float yOffset = Mathf.Cos(yPhase) * jumpWaveHeight;
			
			Vector3 pos = myTransform.position;
			pos.y = _defaultYPos + yOffset;
			myTransform.position = pos;
		}
	}
	
	public override void DoFixedUpdateAlways ()
	{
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
	
	public override void StartHitByShotBehaviour ()
	{
		// A shot only turns a living swimmer to face the player.
		if(status != EnemyState.Dead)
		{
			if(!isLookingAtPlayer())
				isLookingToTheRight = !isLookingToTheRight;
		}
	}
	
	public override void KillMe ()
	{
		PlayerVoice.PlayMock(SpitNRun.Gender.Boy);
		TryToSetState(EnemyState.Dead);
	}
	
	private float yPhase;
	
	private float _defaultYPos;
}
