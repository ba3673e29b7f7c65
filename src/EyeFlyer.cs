/*
 * Flying enemy that attacks within 2 units of the player, looks at 90 degrees when facing right
 * and 270 when facing left, and always flies at flySpeed.
 */
using UnityEngine;
using SpitNRun;

public class EyeFlyer : FlyingEnemy
{
    protected override bool isInAttackDistance()
    {
        return distanceToPlayer < 2f;
    }

    protected override void doAdditionalAttackActions() { }

    protected override float laughInterval()
    {
        return 0f;
    }

    protected override float rightLookAngle()
    {
        return 90f;
    }

    protected override float leftLookAngle()
    {
        return 270f;
    }

    protected override float currentSpeed()
    {
        return flySpeed;
    }
}
