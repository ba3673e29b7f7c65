/*
 * Maps each EnemyState to a gremlin clip, wrap mode and 3D sound. Dead, Laugh, Scare and Scream
 * use ClampForever so they hold their last frame. Idle, Walk and Run loop, and Attack plays once.
 * Jump plays nothing, and states not listed only log an error.
 */
using UnityEngine;

public class GremlinAnimation : EnemyAnimation
{
    #region MonoBehaviour Methods

    protected override void Awake()
    {
        base.Awake();

        // The walk clip plays 20% faster.
        myAnimation["grWalk"].speed = 1.2f;
    }

    #endregion

    public override void playAnimForState(EnemyState state)
    {
        switch (state)
        {
            case EnemyState.Attack:
                {
                    // Once lets the attack clip end instead of repeating it.
                    myAnimation.wrapMode = WrapMode.Once;
                    myAnimation.CrossFade("grAttack");

                    GameManager.Play3DSound("gremlinAttack", transform);
                }
                break;
            case EnemyState.Dead:
                {
                    // ClampForever keeps the final death pose on screen.
                    myAnimation.wrapMode = WrapMode.ClampForever;
                    myAnimation.CrossFade("grDeath");

                    GameManager.Play3DSound("gremlinDie", transform);
                }
                break;
            case EnemyState.Idle:
                {
                    myAnimation.wrapMode = WrapMode.Loop;
                    // Idle loops until another state replaces it.
                    myAnimation.CrossFade("grIdle");
                }
                break;
            case EnemyState.Jump:
                {
                }
                break;
            case EnemyState.Laugh:
                {
                    myAnimation.wrapMode = WrapMode.ClampForever;
                    myAnimation.CrossFade("grLaugh");

                    GameManager.Play3DSound("gremlinLaugh", transform);
                }
                break;
            case EnemyState.Run:
                {
                    myAnimation.wrapMode = WrapMode.Loop;
                    myAnimation.CrossFade("grRun");
                }
                break;
            case EnemyState.Scare:
                {
                    myAnimation.wrapMode = WrapMode.ClampForever;
                    myAnimation.CrossFade("grScare");

                    GameManager.Play3DSound("gremlinScare", transform);
                }
                break;
            case EnemyState.Scream:
                {
                    myAnimation.wrapMode = WrapMode.ClampForever;
                    myAnimation.CrossFade("grScream");

                    GameManager.Play3DSound("gremlinCry", transform);
                }
                break;
            case EnemyState.Walk:
                {
                    myAnimation.wrapMode = WrapMode.Loop;
                    myAnimation.CrossFade("grWalk");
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
    /// Returns lengths for the states that can be locked with doNotInterrupt. Idle, Walk, Run and
    /// Jump log and return 0, which gives no lock. The lengths are raw clip lengths and do not
    /// account for clip speed.
    /// </summary>
    public override float getLengthForState(EnemyState state)
    {
        switch (state)
        {
            case EnemyState.Attack:
                return myAnimation["grAttack"].length;
            case EnemyState.Dead:
                return myAnimation["grDeath"].length;
            case EnemyState.Laugh:
                return myAnimation["grLaugh"].length;
            case EnemyState.Scare:
                return myAnimation["grScare"].length;
            case EnemyState.Scream:
                return myAnimation["grScream"].length;
        }

        Debug.Log("ERROR - unsupported state");
        return 0;
    }
}
