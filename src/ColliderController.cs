/*
 * Builds circle colliders at runtime and shows an optional particle marker over kill zones.
 * CircleColliderController.Awake scales its radii to the center and parents a marker to the enemy
 * or, for a boss, to a BossDeadZone on the center that passes collisions to the boss. It then adds
 * the collider and a DeadZone; SetDead swaps the radii.
 */
using UnityEngine;

public class BossDeadZone : MonoBehaviour
{
	public SpitNRun.Boss boss;

	#region Monobehaviour
	void OnCollisionEnter2D(Collision2D coll)
	{
		boss.DamageCollisionEnter(coll);
	}
	#endregion
}

#region CircleColliderController
public class CircleColliderController : ColliderController {
	public float radius = 1.0f;
	public float deadRadius = 1.0f;

	#region Monobehaviour
	void Awake() {
		// Radii are meant in world units; dividing by the center's x scale gives the local value,
		// e.g. 1 on a center scaled 2 becomes 0.5.
		radius /= center.transform.lossyScale.x;
		deadRadius /= center.transform.lossyScale.x;
		if (isKillZone) {
			Enemy enemy = this.gameObject.GetComponentInParent<Enemy>();
			if (enemy != null)
				this.addKillPosMarker(enemy.transform);
			else
			{
				SpitNRun.Boss boss = this.gameObject.GetComponent<SpitNRun.Boss>();
				if (boss != null)
				{
					// search for a deadzone
					BossDeadZone deadzone = center.GetComponent<BossDeadZone>();
					if (deadzone == null)
					{
						// An existing dead zone keeps the boss it already had.
						deadzone = center.gameObject.AddComponent<BossDeadZone>();
						deadzone.boss = boss;
					}
					addKillPosMarker(deadzone.transform);
				}
			}
		}

		coll2D = center.gameObject.AddComponent<CircleCollider2D>();
		coll2D.radius = radius;
		coll2D.sharedMaterial = pMaterial;
		center.gameObject.AddComponent<DeadZone>();
	}
	
	// Update is called once per frame
	void Update() {
		if (killPosMarker && killPosMarker.activeSelf) {
			Vector3 pos = this.center.position;
			// Keeps the marker 2 × radius above the center, using the scale-adjusted radius.
			pos.y += this.radius * 2f;
			this.killPosMarkerT.position = pos;
		}
	}
	#endregion

	public CircleCollider2D coll2D { get; private set; }
	public override void SetDead( bool isDead = true ) {
		base.SetDead(isDead);
		if (isDead) {
			// A dead radius of zero switches the collider off instead of shrinking it to nothing.
			if (Mathf.Approximately(this.deadRadius, 0f))
				coll2D.enabled = false;
			else
				coll2D.radius = deadRadius;
		} else {
			coll2D.radius = radius;
			coll2D.enabled = true;
		}
	}
}
#endregion


public abstract class ColliderController : MonoBehaviour {
	public Transform center;
	public PhysicsMaterial2D pMaterial;
	public bool isKillZone;
	public bool showKillMarker = true;

	protected GameObject killPosMarker;
	protected Transform killPosMarkerT;
	protected ParticleSystem killPosMarkerP;

	protected void addKillPosMarker(Transform par) {
		if (this.isKillZone && this.showKillMarker) {
			// The marker exists only when both flags are set; otherwise ShowKillPosMarker returns
			// at once.
			killPosMarker = (GameObject)Instantiate(Resources.Load("KillPosMarker"), Vector3.zero, Quaternion.identity);
			killPosMarkerT = killPosMarker.transform;
			killPosMarkerT.parent = par;
			killPosMarker.transform.localPosition = Vector3.zero;
			killPosMarkerP = killPosMarker.GetComponent<ParticleSystem>();
		}
	}

	public void ShowKillPosMarker(bool show) {
		if (killPosMarker == null)
			return;

		if (show) {
			killPosMarkerP.Play();
		} else {
			killPosMarkerP.Stop();
		}
	}

	public virtual void SetDead(bool isDead = true) {
	}
}
