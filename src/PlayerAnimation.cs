// PlayerAnimation.cs
using UnityEngine;
using System;
using SpitNRun;

/// <summary>
/// Drives the legacy Animation component on this object. Each public method cross-fades or plays
/// one named clip and records animState, which Idle uses to schedule special idle moves. While
/// immune mode is on, the material colour pulses.
/// </summary>
public class PlayerAnimation : MonoBehaviour
{
	
	Material material;
	bool isImmuneMode;
	float phase;
	PlayerAnimState animState;
	/// <summary>
	/// Seconds until Idle may pick a special idle clip. Update counts it down, and Idle resets it
	/// to between 5 and 10 whenever idle starts from a non-Idle state.
	/// </summary>
	float _nextSpecialMoveIn;
	/// <summary>
	/// Static, so all instances share one rotation through the special idles. It starts at 0, so
	/// the first special pick is 1.
	/// </summary>
	static int idlePosition = 0;
	
	static string _animWalkCycle = "PlayerWalkCycle";
	static string _animPushCycle = "PlayerPushCycle";
	static string _animPullCycle = "PlayerPullCycle";
	static string _animJumpUpCycle = "PlayerJumpUpCycle";
	static string _animJumpDownCycle = "PlayerJumpDownCycle";
	static string _animIdle = "PlayerIdle";
	static string _animDamage = "PlayerDamage";
	static string _animDead = "PlayerDead";
	static string _animDeadB = "PlayerDeadBack";
	static string _animWalkCycleWater = "PlayerWalkCycleWater";
	static string _animSpit = "PlayerSpit";
	static string _animSpitCollect = "PlayerSpitCollect";
	static string _animIdleQuestion = "PlayerIdleQuestion";
	static string _animIdleImpatient = "PlayerIdleImpatient";
	static string _animLanding = "PlayerLanding";
	static string _animPrepareLanding = "PlayerPrepareLanding";
	static string _animIdleQuestionRight = "PlayerIdleQuestionRight";
	static string _animIdleImpatientRight = "PlayerIdleImpatientRight";
	static string _animIdleStretch = "PlayerIdleStretch";
	
	/// <summary>
	/// Sets the speed multiplier and wrap mode of each clip once. Loop clips repeat, Once clips
	/// stop at their end so IsPlaying on them turns false, and the ClampForever death clips hold
	/// their last frame.
	/// </summary>
	void Awake()
	{
		animation[_animWalkCycle].speed = 1.1f;
		animation[_animWalkCycle].wrapMode = WrapMode.Loop;
		
		animation[_animPushCycle].speed = 1.55f;
		animation[_animPushCycle].wrapMode = WrapMode.Loop;
		
		animation[_animPullCycle].speed = 1.55f;
		animation[_animPullCycle].wrapMode = WrapMode.Loop;
		
		animation[_animJumpUpCycle].speed = 1.0f;
		animation[_animJumpUpCycle].wrapMode = WrapMode.Loop;
		
		animation[_animJumpDownCycle].speed = 1.0f;
		animation[_animJumpDownCycle].wrapMode = WrapMode.Loop;
		
		animation[_animIdle].speed = 1.0f;
		animation[_animIdle].wrapMode = WrapMode.Loop;
		
		animation[_animDamage].speed = 0.7f;
		animation[_animDamage].wrapMode = WrapMode.Once;
		
		animation[_animDead].speed = 0.7f;
		animation[_animDead].wrapMode = WrapMode.ClampForever;
		
		animation[_animDeadB].speed = 1.0f;
		animation[_animDeadB].wrapMode = WrapMode.ClampForever;

		animation[_animWalkCycleWater].speed = 1.1f;
		animation[_animWalkCycleWater].wrapMode = WrapMode.Loop;
		
		animation[_animSpit].speed = 1.5f;
		animation[_animSpit].wrapMode = WrapMode.Once;

		animation[_animSpitCollect].speed = 1.0f;
		animation[_animSpitCollect].wrapMode = WrapMode.Loop;

		animation[_animIdleQuestion].speed = 1.0f;
		animation[_animIdleQuestion].wrapMode = WrapMode.Once;
		
		animation[_animIdleImpatient].speed = 1.0f;
		animation[_animIdleImpatient].wrapMode = WrapMode.Once;
		
		animation[_animLanding].speed = 0.4f;
		animation[_animLanding].wrapMode = WrapMode.Once;
		
		animation[_animPrepareLanding].speed = 0.4f;
		animation[_animPrepareLanding].wrapMode = WrapMode.Loop;
		
		animation[_animIdleQuestionRight].speed = 1.0f;
		animation[_animIdleQuestionRight].wrapMode = WrapMode.Once;
		
		animation[_animIdleImpatientRight].speed = 1.0f;
		animation[_animIdleImpatientRight].wrapMode = WrapMode.Once;
		
		animation[_animIdleStretch].speed = 1.0f;
		animation[_animIdleStretch].wrapMode = WrapMode.Once;
		
		animState = PlayerAnimState.Other;
	}
	
	void Start ()
	{
		SkinnedMeshRenderer meshRend = GetComponentInChildren<SkinnedMeshRenderer>();
		
		if (meshRend == null)
		{
			Debug.LogError("No Renderer found on Player");
		} else
		{
			material = meshRend.sharedMaterial;
		}
		
		// Setting the flag to true first makes SetImmuneAnim(false) take its change branch, which
		// applies the default character colour at start.
		this.isImmuneMode = true;
		SetImmuneAnim (false);
	}
	
	void Update ()
	{
		if (isImmuneMode)
		{
			// Phase advances 20 units per second of BbTime and is wrapped by MyHelper.Pi4 so it
			// doesn't grow without bound.
			phase += BbTime.deltaTime() * 20.0f;
			if (phase > MyHelper.Pi4)
				phase -= MyHelper.Pi4;
			// Maps the sine from -1..1 to an alpha of 0..1; for example, phase 0 gives 0.5, so the
			// tint fades in and out.
			float val = (Mathf.Sin (phase) + 1.0f) * 0.5f;
			SetColor (new Color (0.5f, 0.7f, 1.0f, val));
		}
		
		// The countdown stops once it reaches zero or below, and Idle reads it there.
		if (_nextSpecialMoveIn > 0)
		{
			_nextSpecialMoveIn -= BbTime.deltaTime();
		}
	}
	
	void SetColor (Color col)
	{
		// This writes to the shared material, so every renderer using that material shows the
		// change.
		material.SetColor ("_Color", col);
	}
	
	public void SetImmuneAnim (bool imune)
	{
		// Does nothing when the mode is unchanged, so repeated calls don't restart the pulse.
		if (imune != this.isImmuneMode)
		{
			this.isImmuneMode = imune;
			if (this.isImmuneMode)
			{
				phase = 0.0f;
			} else
			{
				SetColor (GameManager.defaultCharacterColor);
			}
		}
	}
	
	public void SpitOut()
	{
		// Rewinding first restarts the clip even if an earlier spit is still playing, since
		// CrossFade alone would continue from its current time.
		this.animation.Rewind(PlayerAnimation._animSpit);
		this.animation.CrossFade(PlayerAnimation._animSpit);
		animState = PlayerAnimState.Other;
	}

	public void SpitCollect()
	{
		this.animation.CrossFade(PlayerAnimation._animSpitCollect);
		animState = PlayerAnimState.Other;
	}
	
	public void Walk(bool water = false)
	{
		// Walk requests are ignored while the damage clip plays, so that clip runs to its end.
		if (isDamaging())
			return;
		
		if (water)
		{
			this.animation.CrossFade(PlayerAnimation._animWalkCycleWater);
		} else
		{
			this.animation.CrossFade(PlayerAnimation._animWalkCycle);
		}
		
		animState = PlayerAnimState.Other;
	}
	
	public void Pull()
	{
		this.animation.CrossFade(PlayerAnimation._animPullCycle);
		animState = PlayerAnimState.Other;
	}
	
	public void Push()
	{
		this.animation.CrossFade(PlayerAnimation._animPushCycle);
		animState = PlayerAnimState.Other;
	}
	
	public void Jump(float velocity)
	{
		// A velocity of zero counts as falling.
		if (velocity > 0.0f)
		{
			JumpUp ();
		} else
		{
			JumpDown ();
		}
	}
	
	void JumpUp ()
	{
		this.animation.CrossFade(PlayerAnimation._animJumpUpCycle);
		animState = PlayerAnimState.Other;
	}
	
	void JumpDown ()
	{
		// While in PrepareLanding the fall clip is not started, so that state is kept.
		if (animState != PlayerAnimState.PrepareLanding)
		{
			this.animation.CrossFade(PlayerAnimation._animJumpDownCycle);
			animState = PlayerAnimState.Other;
		}
	}
	
	public bool isFalling()
	{
		return this.animation.IsPlaying(_animJumpDownCycle);
	}
	
	public void Landing ()
	{
		// Play switches instantly instead of blending. The landing clip is Once, and it blocks
		// Idle through CanIdleBePlayed until it ends.
		this.animation.Play(PlayerAnimation._animLanding);
		animState = PlayerAnimState.Other;
	}
	
	public void Damage ()
	{
		this.animation.Rewind(PlayerAnimation._animDamage);
		this.animation.Play(PlayerAnimation._animDamage);
		animState = PlayerAnimState.Other;
	}
	
	public bool isDamaging()
	{
		return this.animation.IsPlaying (_animDamage);
	}

	private bool CanIdleBePlayed()
	{
		// Damage, spit and landing are all Once clips, so this block lasts only until each one
		// finishes.
		return !isDamaging() 
			&& !this.animation.IsPlaying(_animSpit)
			&& !this.animation.IsPlaying(_animLanding);
	}

	private bool _isSpecialIdleRunning()
	{
		return this.animation.IsPlaying(_animIdleImpatient)
			|| this.animation.IsPlaying(_animIdleQuestion)
			|| this.animation.IsPlaying(_animIdleImpatientRight)
			|| this.animation.IsPlaying(_animIdleQuestionRight)
			|| this.animation.IsPlaying(_animIdleStretch);
	}

	public void Idle(bool isLookingRight = true)
	{
		// A running special idle is left to finish. The first call after it ends sees animState
		// IdleSpecial and so starts a fresh countdown.
		if (CanIdleBePlayed() && !_isSpecialIdleRunning())
		{
			// Entering idle from any other state draws a new wait of 5 to 10 seconds before a
			// special move.
			if (animState != PlayerAnimState.Idle)
			{
				_nextSpecialMoveIn = UnityEngine.Random.Range(5.0f, 10.0f);
			}

			if (_nextSpecialMoveIn <= 0)
			{
				// Cycles 1, 2, 3, 1 and so on; the value 3 falls through to the default case.
				idlePosition++;
				if (idlePosition > 3)
				{
					idlePosition = 1;
				}
				
				switch (idlePosition)
				{
				case 1:
					// Impatient and question have left and right variants, while stretch uses one
					// clip for both.
					if (isLookingRight)
					{
						this.animation.CrossFade(PlayerAnimation._animIdleImpatientRight);
					}else
					{													 
						this.animation.CrossFade(PlayerAnimation._animIdleImpatient);
					}
					break;
				case 2:
					if (isLookingRight)
					{
						this.animation.CrossFade(PlayerAnimation._animIdleQuestionRight);
					}else
					{
						this.animation.CrossFade(PlayerAnimation._animIdleQuestion);
					}
					break;
				default:
					this.animation.CrossFade(PlayerAnimation._animIdleStretch);
					break;
				}
				
				// Marking IdleSpecial makes the next base idle reset the timer.
				animState = PlayerAnimState.IdleSpecial;
			} else
			{
				this.animation.CrossFade(PlayerAnimation._animIdle);
				animState = PlayerAnimState.Idle;
			}
		}
	}
	
	public void Dead()
	{
		// Random.value lies in 0..1, so each death clip is picked about half the time. Rewinding
		// restarts a clamped clip that has already ended.
		if (UnityEngine.Random.value <= 0.5f)
		{
			this.animation.Rewind(PlayerAnimation._animDeadB);
			this.animation.CrossFade(PlayerAnimation._animDeadB);
			animState = PlayerAnimState.Other;
		} else
		{
			this.animation.Rewind(PlayerAnimation._animDead);
			this.animation.CrossFade(PlayerAnimation._animDead);
			animState = PlayerAnimState.Other;
		}
	}
	
}
