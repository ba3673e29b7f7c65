/*
 * Plays an idle animation on the level-select dragon at random intervals.
 */
using UnityEngine;

public class BossDragonLevelSelect : MonoBehaviour {

	private float nextIdleIn;
	
	private static string _IdleAnim = "bossF_Idle";
	private static string _StayAnim = "bossF_Stay";
	
	private void Start() {
		nextIdleIn = 0;
	}
	
	private void Update() {
		nextIdleIn -= Time.deltaTime;
		if(nextIdleIn <= 0) {
			animation.CrossFade(_IdleAnim, 1f);
			// The next idle comes after the clip plus 5 to 20 s; nextIdleIn starts at 0, so the
			// first one plays at once.
			nextIdleIn = animation[_IdleAnim].length + Random.Range(5f,20f);
		}
	}
	
	private void StartStay() {
		animation.CrossFade(_StayAnim, 0.5f);
	}
	
	private void PlayShout() {
		GameManager.Play3DSound("DragonFire", transform, true);
	}
}
