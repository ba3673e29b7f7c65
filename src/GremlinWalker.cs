/*
 * Gremlin variant of WalkerEnemy: gremlin jump sound, a 2-unit attack range, no scare distance,
 * and a random Laugh, Scare or Scream reaction.
 */
using UnityEngine;
using SpitNRun;

public class GremlinWalker : WalkerEnemy
{
    protected override void PlayJumpSound()
    {
        GameManager.Play3DSound("gremlinJump", transform);
    }

    /// <summary>
    /// Static, so all gremlins share the last reaction type.
    /// </summary>
    private static int __oldScareType = 0;
    protected override bool TryToScareOrScream()
    {
        // Adds 6 anger and turns to face the player before choosing a reaction.
        angryLevel += 6f;
        if (!isLookingAtPlayer())
        {
            isLookingToTheRight = !isLookingToTheRight;
        }

        __oldScareType = MyHelper.RandomWithoutOld(1, 4, __oldScareType);
        // 1 gives Laugh and 2 gives Scare; any other result falls through to Scream.
        switch (__oldScareType)
        {
            case 1: return TryToSetState(EnemyState.Laugh);
            case 2: return TryToSetState(EnemyState.Scare);
            default: return TryToSetState(EnemyState.Scream);
        }
    }


    protected override bool isInAttackDistance()
    {
        return distanceToPlayer < 2f;
    }

    protected override bool isInScareDistance()
    {
        return false;
    }

    protected override float laughInterval()
    {
        return 0f;
    }

    protected override void doAdditionalAttackActions() { }

    protected override float rightLookAngle()
    {
        return 90f;
    }

    protected override float leftLookAngle()
    {
        return 270f;
    }
}
