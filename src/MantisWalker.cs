/*
 * Mantis variant of WalkerEnemy. It attacks only when grounded and within 2.8 units, never scares
 * by distance, and its facing angles are swapped: 270 degrees when facing right, 90 when facing
 * left.
 */
using UnityEngine;
using SpitNRun;

public class MantisWalker : WalkerEnemy
{
    protected override void PlayJumpSound()
    {
        GameManager.Play3DSound("mantisJump", transform);
    }

    /// <summary>
    /// Turns toward the player and adds 6 anger, but always returns false, so no reaction state is
    /// entered.
    /// </summary>
    protected override bool TryToScareOrScream()
    {
        angryLevel += 6f;
        if (!isLookingAtPlayer())
        {
            isLookingToTheRight = !isLookingToTheRight;
        }
        return false;
    }


    protected override bool isInAttackDistance()
    {
        return grounded && distanceToPlayer < 2.8f;
    }

    protected override bool isInScareDistance()
    {
        return false;
    }

    protected override float laughInterval()
    {
        return float.MaxValue;
    }

    protected override void doAdditionalAttackActions() { }

    protected override float rightLookAngle()
    {
        return 270f;
    }

    protected override float leftLookAngle()
    {
        return 90f;
    }
}
