/*
 * Maps wasp states to animation clips and sounds, and keeps a looping buzz going while the current
 * state asks for it. Update starts the loop when none is held. It stops the loop when the wasp is
 * farther from the level camera than maxSoundDistance, or when the flag is cleared.
 */
using UnityEngine;

public class WaspAnimation : EnemyAnimation 
{
	private AudioObject _audio;
	private bool _audioShouldBePlayed;
	private Transform _levelCamTransform;
	
	protected override void Start ()
	{
		base.Start ();
		_levelCamTransform = GameManager.levelCamera.myTransform;
	}
	
	protected override void Update ()
	{
		base.Update();
		
		if(_audioShouldBePlayed)
		{
			// A null _audio means no loop is held; the object returned by Play3DSound is kept so
			// it can be stopped later.
			if(_audio == null)
			{
				_audio = GameManager.Play3DSound("waspLoop", myTransform, false);
			}
			else if(Vector3.Distance(myTransform.position, _levelCamTransform.position) > GameManager.maxSoundDistance)
			{
				_audio.Stop();
				_audio = null;
			}
		}
		else if(_audio != null)
		{
			_audio.Stop();
			_audio = null;
		}
	}
	
	public override void playAnimForState (EnemyState state)
	{
		switch(state)
		{
		case EnemyState.Attack:
			myAnimation.wrapMode = WrapMode.Once;
			myAnimation.CrossFade("waAttack");
			
			GameManager.Play3DSound("waspAttack", myTransform, false);
			_audioShouldBePlayed = true;
			break;
		case EnemyState.Dead:
			myAnimation.wrapMode = WrapMode.ClampForever;
			myAnimation.CrossFade("waDie");
			
			// Death clears the flag, so the next Update stops the buzz.
			_audioShouldBePlayed = false;
			GameManager.Play3DSound("waspHit", myTransform, false);
			break;
		case EnemyState.Idle:
			myAnimation.wrapMode = WrapMode.Loop;
			myAnimation.CrossFade("waIdle");
			
			_audioShouldBePlayed = true;
			break;
		case EnemyState.Walk:
			myAnimation.wrapMode = WrapMode.Loop;
			myAnimation.CrossFade("waMove");
			
			_audioShouldBePlayed = true;
			break;
		default:
			Debug.Log("ERROR - unsupported state");
			break;
		}
	}
	
	public override float getLengthForState (EnemyState state)
	{
		switch(state)
		{
		case EnemyState.Attack:
			return myAnimation["waAttack"].length;
		case EnemyState.Dead:
			return myAnimation["waDie"].length;
			
		// Only attack and dead report lengths; any other state logs an error and returns 0.
		default:
			Debug.Log("ERROR - unsupported state");
			return 0f;
		}
	}
}
