/*
 * A wind zone that pushes rigidbodies inside its trigger along direction, with a force that
 * weakens with distance from a source point. OnTriggerStay2D collects the bodies each physics
 * step, leaving out dead players, and FixedUpdate applies the force and then empties the list.
 * When isToggle is set, a timer keeps the zone on for timeOn seconds and off for timeOff seconds.
 * Each switch starts or stops the child particle systems and the sound loop.
 */
using UnityEngine;
using System.Collections.Generic;

public class WindForce : MonoBehaviour {
	
	private bool __isActive = true;
	public float power = 40;
	private Vector3 globalSourcePos;
	
	public Vector3 direction = Vector3.up;
	public Vector3 sourceOfPowerPos = Vector3.zero;
	public float forceLength = 5;
	public float maxSpeed = 20;
	private List<Rigidbody2D> affectedRigidBodies;
	private ParticleSystem[] pSystems;
	private SoundLoopPlayer soundLoop;
	
	public bool isToggle = false;
	public float timeOn = 2;
	public float timeOff = 2;
	private float cycleTime;
	public float currentTime;
	
	public bool isActive {
		get {
			return __isActive;
		}
		set {
			__SetActive(value);
		}
	}
	

	
	void Awake(){
		pSystems = GetComponentsInChildren<ParticleSystem>();
		soundLoop = GetComponentInChildren<SoundLoopPlayer>();
		// cycleTime is fixed in Awake, so later changes to timeOn or timeOff do not change the
		// cycle length.
		cycleTime = timeOn + timeOff;
	}

	void Start () {
		affectedRigidBodies = new List<Rigidbody2D>();
		// The source point is fixed at Start, so moving the object afterwards does not move the
		// source.
		globalSourcePos = transform.position + sourceOfPowerPos;
	}

	void FixedUpdate () {
		if(GameManager.isPaused) {
			return;
		}
		if(isToggle) {
			currentTime += BbTime.deltaTime();
			// For example, with timeOn 2 and timeOff 2, the zone is on from 0 to 2 s and off from
			// 2 to 4 s; at 4 s the timer resets to 0 and the zone turns on again.
			if(currentTime >= cycleTime) {
				currentTime = 0;
				__SetActive(true);
			}
			if(currentTime >= timeOn) {
				__SetActive(false);
			}
		}
		
		
		if(__isActive) {
			foreach(Rigidbody2D rb in affectedRigidBodies) {
				// Only the y velocity is checked against maxSpeed, whatever the direction of the
				// wind.
				if(rb.velocity.y >= maxSpeed) {
					continue;
				}
				rb.AddForce(direction * getPower(rb.transform));
			}
		}
		// The list is rebuilt every physics step from OnTriggerStay2D, also while the zone is off,
		// so a body that leaves the trigger stops getting force on the next step.
		affectedRigidBodies.Clear();
	}
	
	private void __SetActive(bool value) {
		// Returning on an unchanged value avoids restarting the particles and sound on every step.
		if(value == __isActive) {
			return;
		}
		__isActive = value;
		if(__isActive) {
			foreach(ParticleSystem p in pSystems) {
				p.Play();
			}
			soundLoop.isActive = true;
		}
		else {
			foreach(ParticleSystem p in pSystems) {
				p.Stop();
			}
			soundLoop.isActive = false;
			
		}
	}
	
	void OnTriggerStay2D(Collider2D other) {
		if(__isActive) {
			Rigidbody2D otherRB = other.attachedRigidbody;
			if(otherRB == null) {
				return;
			}
			
			SpitNRun.Player player = other.GetComponent<SpitNRun.Player>();
			if(player == null) {
				player = other.GetComponentInParent<SpitNRun.Player>();
			}
			if(player != null && player.isDead) {
				// A dead player is dropped from the list so the wind stops pushing it.
				affectedRigidBodies.Remove(otherRB);
				return;
			}
			
			if(!affectedRigidBodies.Contains(otherRB)) {
				affectedRigidBodies.Add(otherRB);
			}
		}
	}
	
	float getPower(Transform other) {
		float distance = Vector3.Distance(other.position, globalSourcePos);
		if(distance < forceLength) {
			// The falloff is quadratic. With forceLength 5 and power 40, a body 2.5 units away
			// gets 0.5² × 40 = 10, a body at the source gets 40, and one at 5 units or beyond gets
			// 0.
			float percentage = Mathf.Pow((forceLength - distance) / forceLength, 2.0f);
			return percentage * power;
		}
		else {
			return 0;
		}
	}
	
	void OnDrawGizmosSelected() {
		Gizmos.color = new Color(1.0f, 0.0f, 1.0f, 1.0f);
		// Shows the source point and the reach of the force in the editor.
		Gizmos.DrawSphere(transform.position + sourceOfPowerPos, 0.3f);
		Gizmos.DrawWireSphere(transform.position + sourceOfPowerPos, forceLength);
	}
}
