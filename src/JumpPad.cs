/*
 * Launches a player who lands on the pad hard enough. A collision counts only when a player
 * collider is inside the pad's trigger, its relative velocity y is at least activationPower, and
 * more than a second has passed since the last launch. A launch plays every child Animation and,
 * 0.2 seconds later, calls jumpedOnJumpPad on the GameManager's player. Leaving the trigger
 * completely cancels a pending call.
 */
using UnityEngine;
using System.Collections;

public class JumpPad : MonoBehaviour {
	// config
	public float height = 10.0f;
	public float activationPower = 10;

	private float lastActivationTime = 0;
	/// <summary>
	/// Counts the player colliders inside the trigger, since one player can bring several; it never
	/// drops below zero on exit.
	/// </summary>
	private int colliderCount = 0;
	private Animation[] _animations;

	// Use this for initialization
	void Awake () {
		_animations = GetComponentsInChildren<Animation>();
		colliderCount = 0;
	}

	void OnCollisionEnter2D(Collision2D coll)
	{
		if (colliderCount > 0 && coll.relativeVelocity.y >= activationPower) {
			SpitNRun.Player player = coll.gameObject.GetComponentInParent<SpitNRun.Player>();
			if (player && (lastActivationTime + 1.0f) < Time.time) {
				lastActivationTime = Time.time;
				// play animation
				StartCoroutine("playerJump");
				foreach (var animation in _animations) {
					animation.Play();
				}
			}
		}
	}

	void OnTriggerEnter2D (Collider2D other) {
		SpitNRun.Player player = other.GetComponentInParent<SpitNRun.Player>();
		if (player) {
			colliderCount++;
		}
	}

	void OnTriggerExit2D (Collider2D other) {
		SpitNRun.Player player = other.GetComponentInParent<SpitNRun.Player>();
		if (player) {
			if (colliderCount > 0)
				colliderCount--;

			if (colliderCount == 0) {
				StopCoroutine("playerJump");
			}
		}
	}

	IEnumerator playerJump()
	{
		yield return new WaitForSeconds(0.2f);
		GameManager.player.jumpedOnJumpPad(this);
	}
}
