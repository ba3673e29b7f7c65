/*
 * Wasp flyer settings: it attacks within 2 units, has no extra attack action or laugh, turns to
 * yaw 90 facing right and 270 facing left, and flies 20% faster while angry.
 */
using UnityEngine;


	public class WaspFlyer : FlyingEnemy
	{

		protected override bool isInAttackDistance ()
		{
			return distanceToPlayer < 2f;
		}
		protected override void doAdditionalAttackActions ()
		{
			
		}
		
		protected override float laughInterval ()
		{
			return 0f;
		}
		
		protected override float rightLookAngle ()
		{
			return 90f;
		}
		
		protected override float leftLookAngle ()
		{
			return 270f;
		}

	    protected override float currentSpeed()
	    {
	        return (angryLevel > 0f) ? flySpeed*1.2f : flySpeed;
	    }
	}
