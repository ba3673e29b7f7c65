/*
 * A pooled bolt that stays hidden and inactive until it is shown on the ballista, becomes a
 * dynamic body when fired, and hides itself two seconds later or once it has damaged the boss. A
 * fast bolt can pass through thin colliders between physics steps. To catch that, FixedUpdate
 * casts a ray against bossLayerMask along the distance moved since the last step, in addition to
 * the collision callback. Hidden bolts are parked as kinematic bodies at (0,-100) with no
 * velocity.
 */
using UnityEngine;

public class BallistaBolt : MonoBehaviour {
	private Vector2 previousPosition;
	private Rigidbody2D myRigidbody2D;
	public BossDragon boss;
	public LayerMask bossLayerMask;
	private float autohideAfterSeconds = -1;
	
	private bool dragonHit;
	
	// Use this for initialization
	void Awake () {
		myRigidbody2D = rigidbody2D;
		previousPosition = myRigidbody2D.position;
		
		dragonHit = false;
	}
	
	void FixedUpdate() {
		if(GameManager.isPaused) {
			return;
		}
		Vector2 diff = myRigidbody2D.position - previousPosition;
		float sqRange = diff.sqrMagnitude;
		// Moves shorter than 0.1 units per step (square 0.01) skip the cast.
		if(sqRange > 0.01f) {
			float range = Mathf.Sqrt(sqRange);
			
			RaycastHit2D raycast = Physics2D.Raycast(previousPosition, diff, range, bossLayerMask.value);
			if(raycast) {
				HitDragonBehaviour();
			}
		}
		
		previousPosition = myRigidbody2D.position;
 	}
	
	private void HitDragonBehaviour() {
		// dragonHit is set only when TookDamage returns true. If the boss refuses the damage, the
		// bolt stays out and can still hit later.
		if(!dragonHit) {
			if(boss.TookDamage()) {
				Hide();
				dragonHit = true;
			}
		}
	}
	
	// Update is called once per frame
	void Update () {
		if(GameManager.isPaused) {
			return;
		}
		if(autohideAfterSeconds >= 0) {
			autohideAfterSeconds -= BbTime.deltaTime();
			if(autohideAfterSeconds <= 0) {
				autohideAfterSeconds = -1;
				Hide();
			}
		}
	}
	
	public void Hide() {
		autohideAfterSeconds = -1;
		
		myRigidbody2D.velocity = Vector2.zero;
		myRigidbody2D.angularVelocity = 0;
		myRigidbody2D.isKinematic = true;
		
		myRigidbody2D.position = new Vector2(0,-100);
		// Resetting previousPosition here keeps the next step's ray from spanning the jump to the
		// parking spot.
		previousPosition = myRigidbody2D.position;
		
		transform.position = myRigidbody2D.position;
		gameObject.SetActive(false);
	}
	
	public void Show() {
		gameObject.SetActive(true);
		myRigidbody2D.isKinematic = true;
		// Start the next step's ray from where the bolt was placed.
		previousPosition = transform.position;
		
		dragonHit = false;
	}
	
	public void Fire() {
		gameObject.SetActive(true);
		myRigidbody2D.isKinematic = false;
		
		// Counted down in Update. A value of -1 means no auto-hide is pending.
		autohideAfterSeconds = 2;
	}
	
	public bool isHidden() {
		return !gameObject.activeSelf;
	}
	
	void OnCollisionEnter2D(Collision2D coll) {
		BossDragon boss = coll.gameObject.GetComponentInParent<BossDragon>();
		if(boss) {
			HitDragonBehaviour();
		}
	}
}
