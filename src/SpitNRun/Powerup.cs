/*
 * Base for collectable pickups. Awake puts the object on layer 12 and gives its mesh a random yaw,
 * and Update keeps it turning. Any trigger contact for which canBeCollected holds runs
 * hasBeenCollected and then deactivates the object.
 */
using UnityEngine;

namespace SpitNRun
{
	public class UniqueIdentifierAttribute : PropertyAttribute
	{

	}


	public abstract class Powerup : MonoBehaviour {
		public int uniqueId;

		protected Transform modelTransform;

		#region Monobehaviour
		public virtual void Awake() {
			gameObject.layer = 12;
			modelTransform = this.GetComponentInChildren<MeshRenderer>().transform;
			modelTransform.Rotate(0, Random.Range(0f, 360f), 0);
		}

		void Update() {
			modelTransform.Rotate(0, BbTime.deltaTime() * 120f, 0);
		}

		void OnTriggerEnter2D() {
			MyCollision();
		}

		void OnTriggerStay2D() {
			MyCollision();
		}

		void MyCollision() {
			if (this.canBeCollected()) {
				this.hasBeenCollected();
				gameObject.SetActive(false);
			}
		}
		#endregion

		protected abstract void hasBeenCollected();
		protected abstract bool canBeCollected();
	}
}
