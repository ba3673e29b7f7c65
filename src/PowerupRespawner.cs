/*
 * Brings a pickup back after collection. Start gives it a respawn animation and a half-second
 * countdown, and a finished countdown reactivates a hidden pickup with animation and sound. Once
 * the pickup is inactive again, a new countdown of respawnInSeconds starts.
 */
using UnityEngine;

public class PowerupRespawner : MonoBehaviour {
	public SpitNRun.Powerup powerup;
	public float respawnInSeconds;
	public AnimationClip animClip;

	private float countDown;
	private bool isCountingDown;
	private GameObject powerupGO;

	#region Monobehaviour
	void Start() {
		if (powerup == null) {
			// Without a pickup to watch, the respawner removes its own object.
			DestroyImmediate(this.gameObject);
			return;
		}

		powerupGO = powerup.gameObject;

		countDown = 0.5f;
		isCountingDown = true;

		Animation anim = powerupGO.AddComponent<Animation>();
		anim.AddClip(animClip, "RespawnAnim");
		anim.clip = animClip;
		anim.Stop();
	}

	void Update() {
		if (isCountingDown) {
			countDown -= BbTime.deltaTime();
			if (countDown <= 0f) {
				countDown = respawnInSeconds;
				isCountingDown = false;
				if (!powerupGO.activeSelf) {
					powerupGO.SetActive(true);
					powerupGO.animation.Play();
					GameManager.Play3DSound("respawnPowerup", powerupGO.transform, false);
				}
			}
		} else if (!powerupGO.activeSelf) {
			isCountingDown = true;
		}
	}
	#endregion
}
