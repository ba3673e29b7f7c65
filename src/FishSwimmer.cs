/*
 * Swimming enemy that looks at 90 degrees when facing right and 270 when facing left.
 */
using UnityEngine;
using SpitNRun;

public class FishSwimmer : SwimmingEnemy
{
    protected override float rightLookAngle()
    {
        return 90f;
    }

    protected override float leftLookAngle()
    {
        return 270f;
    }
}
