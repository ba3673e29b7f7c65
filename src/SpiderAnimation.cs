/*
 * Maps enemy states to spider animation clips, wrap modes and one-shot 3D sounds, and reports the
 * clip length for timed states.
 */
using UnityEngine;

public class SpiderAnimation : EnemyAnimation 
{
	protected override void Awake ()
	{
		base.Awake();
		
		myAnimation["spWalk"].speed = 1.0f;
	}
	
	public override void playAnimForState (EnemyState state)
	{
		// Laugh, scare and scream share the damage clip and the hurt sound. Jump leaves the
		// current animation unchanged.
		switch(state)
		{
		case EnemyState.Attack:
			myAnimation.wrapMode = WrapMode.Once;
			myAnimation.CrossFade("spAttack");
			
			GameManager.Play3DSound("spiderAttack", transform, false);
			break;
		case EnemyState.Dead:
			myAnimation.wrapMode = WrapMode.ClampForever;
			myAnimation.CrossFade("spDie");
			
			GameManager.Play3DSound("spiderDie", transform, false);
			break;
		case EnemyState.Idle:
			myAnimation.wrapMode = WrapMode.Loop;
			myAnimation.CrossFade("spIdle");
			break;
		case EnemyState.Jump:
			break;
		case EnemyState.Walk:
		// Walk and Run share one looping clip.
		case EnemyState.Run:
			myAnimation.wrapMode = WrapMode.Loop;
			myAnimation.CrossFade("spWalk");
			break;
		case EnemyState.Laugh:
		case EnemyState.Scare:
		case EnemyState.Scream:
			myAnimation.wrapMode = WrapMode.ClampForever;
			myAnimation.CrossFade("spDamF");
			
			GameManager.Play3DSound("spiderHurt", transform, false);
			break;
			
		default:
			Debug.Log("ERROR - unsupported state");
			break;
		}
	}
	
	public override float getLengthForState (EnemyState state)
	{
		// Only attack, dead and laugh have lengths. Any other state, including scare and scream,
		// logs an error and returns 0.
		switch(state)
		{
		case EnemyState.Attack:
			return myAnimation["spAttack"].length;
		case EnemyState.Dead:
			return myAnimation["spDie"].length;
		case EnemyState.Laugh:
			return myAnimation["spDamF"].length;
			
		default:
			Debug.Log("ERROR - unsupported state");
			return 0f;
		}
	}
}	
