/*
 * Plant animation. Attack plays one upward bite, Idle loops with a one-second crossfade, and Laugh
 * and Scream play the right-side and left-side hit clips once. For the hit clips, the reported
 * length accounts for playback speed and subtracts one second, so the lock set through setStatus
 * ends one second before the clip does.
 */
using UnityEngine;

public class PlantAnimation : EnemyAnimation
{

    protected override void Awake()
    {
        base.Awake();

        // At speed 1 the bite's raw clip length equals its play time.
        myAnimation["efBiteUp"].speed = 1f;
        myAnimation["efHitRight"].speed = 0.5f;
        myAnimation["efHitLeft"].speed = 0.42f;
    }

    public override void playAnimForState(EnemyState state)
    {
        switch (state)
        {
            case EnemyState.Attack:
                {
                    myAnimation.wrapMode = WrapMode.Once;

                    myAnimation.CrossFade("efBiteUp");

                    GameManager.Play3DSound("plantAttack", transform);
                }
                break;
            case EnemyState.Idle:
                {
                    myAnimation.wrapMode = WrapMode.Loop;

                    // The one-second crossfade blends out of the bite or hit clip smoothly.
                    myAnimation.CrossFade("efIdle", 1f);
                }
                break;
            case EnemyState.Laugh:
                {
                    myAnimation.wrapMode = WrapMode.Once;
                    myAnimation.CrossFade("efHitRight");
                }
                break;
            case EnemyState.Scream:
                {
                    myAnimation.wrapMode = WrapMode.Once;
                    myAnimation.CrossFade("efHitLeft");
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
                return myAnimation["efBiteUp"].length;
            case EnemyState.Laugh:
                // Example: a 2 s clip at speed 0.5 plays for 4 s, so the lock is 4 - 1 = 3 s. The
                // left clip at 0.42 gives 2 / 0.42 - 1, about 3.76 s.
                return myAnimation["efHitRight"].length / myAnimation["efHitRight"].speed - 1f;
            case EnemyState.Scream:
                return myAnimation["efHitLeft"].length / myAnimation["efHitLeft"].speed - 1f;
        }

        Debug.Log("ERROR - unsupported state");
        return 0;
    }
}
