/*
 * A base for moving platforms that tells the GameManager's player which platform it stands on. A
 * collision enter or stay with the player registers this transform via SetPlatform when the first
 * contact normal has y below -0.9. Ending contact clears it. The player transform is captured in
 * Start, and the per-frame hooks are empty so subclasses can override them.
 */
using UnityEngine;

namespace SpitNRun 
{
	[RequireComponent(typeof(Rigidbody2D))]
	public class Platform : DynamicObject
	{
		protected Transform player;

		public override void Start()
		{
			base.Start();
			player = GameManager.player.transform;
		}	

		public override void DoFixedUpdate () { }
		public override void DoUpdate () { }
		public override void DoFixedUpdateAlways () { }
		public override void DoUpdateAlways () { }
		
		
		void OnCollisionEnter2D(Collision2D collisionInfo)
		{
			MyCollision(collisionInfo);
		}

		void OnCollisionStay2D(Collision2D collisionInfo)
		{
			MyCollision(collisionInfo);
		}

		void MyCollision(Collision2D collisionInfo)
		{
			if (collisionInfo.transform == player) {
				// The threshold -0.9 accepts only a nearly vertical contact, so side touches do
				// not attach the player.
				if (collisionInfo.contacts[0].normal.y < -0.9)
				{
					GameManager.player.SetPlatform(myTransform);
				}
			}
		}

		void OnCollisionExit2D(Collision2D collisionInfo)
		{
			if (collisionInfo.transform == player)
			{
				GameManager.player.SetPlatform(null);
			}
		}
	}
}
