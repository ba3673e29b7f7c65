/*
 * Maps states to mantis clips and sounds. Walk and Run share the looping walk clip, and Jump,
 * Laugh, Scare and Scream play nothing. Only Attack and Dead report a length; other states log and
 * return 0, which gives no lock.
 */
using UnityEngine;
using SpitNRun;

public class MantisAnimation : EnemyAnimation
{
    public override void playAnimForState(EnemyState state)
    {
        switch (state)
        {
            case EnemyState.Attack:
                {
                    // Once lets the attack clip end instead of repeating it.
                    myAnimation.wrapMode = WrapMode.Once;
                    myAnimation.CrossFade("maAttack");

                    GameManager.Play3DSound("mantisAttack", transform);
                }
                break;
            case EnemyState.Dead:
                {
                    // ClampForever holds the last frame of the death clip.
                    myAnimation.wrapMode = WrapMode.ClampForever;
                    myAnimation.CrossFade("maDie");

                    GameManager.Play3DSound("mantisDie", transform);
                }
                break;
            case EnemyState.Idle:
                {
                    myAnimation.wrapMode = WrapMode.Loop;
                    myAnimation.CrossFade("maIdle");
                }
                break;
            case EnemyState.Jump:
                {
                }
                break;
            // Both movement states use the same looping clip.
            case EnemyState.Walk:
            case EnemyState.Run:
                {
                    myAnimation.wrapMode = WrapMode.Loop;
                    myAnimation.CrossFade("maWalk");
                }
                break;
            //not used
            case EnemyState.Laugh:
            case EnemyState.Scare:
            case EnemyState.Scream:
                {
                }
                break;
            default:
                {
                    Debug.Log("ERROR - unsupported state");
                }
                break;
        }
    }

    public override float getLengthForState(EnemyState state)
    {
        switch (state)
        {
            case EnemyState.Attack:
                return myAnimation["maAttack"].length;
            case EnemyState.Dead:
                return myAnimation["maDie"].length;
        }

        Debug.Log("ERROR - unsupported state");
        return 0;
    }
}
