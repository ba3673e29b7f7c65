/*
 * Maps each EnemyState to a skeleton clip, wrap mode and 3D sound, following the same scheme as
 * the gremlin. Attack plays once, Idle, Walk and Run loop, and Dead, Laugh, Scare and Scream hold
 * their last frame. Jump plays nothing, and states not listed only log an error.
 */
using UnityEngine;
using SpitNRun;

public class SkeletonAnimation : EnemyAnimation
{
    protected override void Awake()
    {
        base.Awake();

        // The walk clip plays 20% faster.
        myAnimation["skWalk"].speed = 1.2f;
    }

    public override void playAnimForState(EnemyState state)
    {
        switch (state)
        {
            case EnemyState.Attack:
                {
                    // Once lets the attack clip end instead of repeating it.
                    myAnimation.wrapMode = WrapMode.Once;
                    myAnimation.CrossFade("skAttack");
                    


                    GameManager.Play3DSound("skeletonAttack", transform);
                }
                break;
            case EnemyState.Dead:
                {
                    // ClampForever keeps the final death pose on screen.
                    myAnimation.wrapMode = WrapMode.ClampForever;
                    myAnimation.CrossFade("skDeath");

                    GameManager.Play3DSound("skeletonDie", transform);
                }
                break;
            case EnemyState.Idle:
                {
                    // Idle loops until another state replaces it.
                    myAnimation.wrapMode = WrapMode.Loop;
                    myAnimation.CrossFade("skIdle");
                }
                break;
            case EnemyState.Jump:
                {
                }
                break;
            case EnemyState.Laugh:
                {
                    myAnimation.wrapMode = WrapMode.ClampForever;
                    myAnimation.CrossFade("skLaugh");

                    GameManager.Play3DSound("skeletonLaugh", transform);
                }
                break;
            case EnemyState.Run:
                {
                    myAnimation.wrapMode = WrapMode.Loop;
                    myAnimation.CrossFade("skRun");
                }
                break;
            case EnemyState.Scare:
                {
                    myAnimation.wrapMode = WrapMode.ClampForever;
                    myAnimation.CrossFade("skScare");

                    GameManager.Play3DSound("skeletonScare", transform);
                }
                break;
            case EnemyState.Scream:
                {
                    myAnimation.wrapMode = WrapMode.ClampForever;
                    myAnimation.CrossFade("skScream");

                    GameManager.Play3DSound("skeletonScream", transform);
                }
                break;
            case EnemyState.Walk:
                {
                    myAnimation.wrapMode = WrapMode.Loop;
                    myAnimation.CrossFade("skWalk");
                }
                break;
            default:
                {
                    Debug.Log("ERROR - unsupported state");
                }
                break;
        }
    }

    /// <summary>
    /// Lengths for the states that can be locked with doNotInterrupt. Idle, Walk, Run and Jump log
    /// and return 0, which gives no lock. The raw clip lengths ignore clip speed.
    /// </summary>
    public override float getLengthForState(EnemyState state)
    {
        switch (state)
        {
            case EnemyState.Attack:
                return myAnimation["skAttack"].length;
            case EnemyState.Dead:
                return myAnimation["skDeath"].length;
            case EnemyState.Laugh:
                return myAnimation["skLaugh"].length;
            case EnemyState.Scare:
                return myAnimation["skScare"].length;
            case EnemyState.Scream:
                return myAnimation["skScream"].length;
        }

        Debug.Log("ERROR - unsupported state");
        return 0;
    }
}
