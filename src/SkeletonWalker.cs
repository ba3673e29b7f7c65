/*
 * Skeleton version of the walking enemy. It attacks within 2 units and never scares by distance.
 * After its death timer runs out, it picks a laugh, scare or scream that differs from the previous
 * pick.
 */
using UnityEngine;

public class SkeletonWalker : WalkerEnemy 
{
	private static int __oldScareType = 0;
	protected override void PlayJumpSound()
	{
		GameManager.Play3DSound("skeletonJump", transform, false);
	}

	protected override bool TryToScareOrScream()
	{
		angryLevel += 6f;
		if (!isLookingAtPlayer())
			isLookingToTheRight = !isLookingToTheRight;

		// Range(1, 4) yields 1 to 3, and 3 falls to the default scream. The last pick is static,
		// so it is shared across all skeletons.
		__oldScareType = MyHelper.RandomWithoutOld(1, 4, __oldScareType);
		switch(__oldScareType)
		{
			case 1:
				return TryToSetState(EnemyState.Laugh);
			case 2:
				return TryToSetState(EnemyState.Scare);
			default:
				return TryToSetState(EnemyState.Scream);
		}
	}
	
	protected override bool isInAttackDistance ()
	{
		return distanceToPlayer < 2f;
	}

	protected override bool isInScareDistance ()
	{
		return false;
	}

	protected override float laughInterval ()
	{
		return 0f;
	}

	protected override void doAdditionalAttackActions ()
	{

	}
	
	protected override float rightLookAngle ()
	{
		return 90f;
	}
	
	protected override float leftLookAngle ()
	{
		return 270f;
	}
}
