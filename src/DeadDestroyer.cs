/*
 * Removes DeadBalls entering this trigger: returned to the spawner's pool if set, otherwise simply
 * deactivated.
 */
using UnityEngine;

public class DeadDestroyer : MonoBehaviour {
	public DeadSpawner spawner;

	void OnTriggerEnter2D (Collider2D other) {
		DeadBall deadball = other.GetComponent<DeadBall>();
		if (deadball != null) {
			if (spawner != null) {
				spawner.BallDestroyed(deadball);
			} else {
				deadball.gameObject.SetActive(false);
			}
		}
	}
}
