/*
 * Spider version of the walking enemy. It attacks by spawning spit at its mouth, then waits 4 to
 * 10 seconds of unpaused time before it may attack again.
 */
using UnityEngine;

	public class SpiderWalker : WalkerEnemy 
	{
		public Transform mouthTransform;
		
		private float nextAttackIn = 4f;
		
		protected override void PlayJumpSound()
		{
			GameManager.Play3DSound("spiderJump", transform, false);
		}
		
		protected override bool TryToScareOrScream()
		{
			angryLevel += 6f;
			if (!isLookingAtPlayer())
				isLookingToTheRight = !isLookingToTheRight;

			// Turns to face the player but never enters a scare state.
			return false;
		}
		
		protected override bool isInAttackDistance ()
		{
			// Attack needs all of these: the cooldown has run out, the spider is grounded, the
			// player is within 5 units in front, and the turn is finished, meaning phase is
			// exactly 0 when facing right or exactly 1 when facing left.
			return nextAttackIn <= 0 && grounded && distanceToPlayer < 5f && isLookingAtPlayer() &&
				( isLookingToTheRight && _realAnglePhase == 0f || 
				  !isLookingToTheRight && _realAnglePhase == 1f);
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
			GameManager.createSpiderSpitAtPosition(mouthTransform.position, isLookingToTheRight);
			nextAttackIn = Random.Range(4f, 10f);
		}
		
		public override void DoFixedUpdateAlways ()
		{
			base.DoFixedUpdateAlways ();
			
			if(nextAttackIn > 0)
			{
				nextAttackIn -= BbTime.deltaTime();
			}
		}

		protected override float rightLookAngle ()
		{
			return 270f;
		}
		
		protected override float leftLookAngle ()
		{
			return 90f;
		}
	}
