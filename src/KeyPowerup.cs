/*
 * Key pickup kept in a static list while it exists. Collecting it records it in the current level
 * data rather than the run data, adds one key to the game data, refreshes the HUD keys, spawns an
 * effect and plays a sound.
 */
using System.Collections.Generic;
using UnityEngine;

public class KeyPowerup : SpitNRun.Powerup {
	private static List<KeyPowerup> _allPowerups = new List<KeyPowerup>();
	public static List<KeyPowerup> all { get { return _allPowerups; } }


	#region Monobehaviour
	public override void Awake() {
		base.Awake();
		_allPowerups.Add(this);
	}

	void OnDestroy() {
		_allPowerups.Remove(this);
	}


	public static int getOverallCount() {
		return all.Count;
	}
	#endregion

	protected override void hasBeenCollected() {
		GameManager.getCurrentLevelData().didCollectPowerup(this);
		GameManager.gameData.DidCollectKey(1);
		GameManager.hud.RefreshKeys();
		GameManager.createGetPowerupEffect(this.transform.position);
		GameManager.PlaySound("puKey");
	}
	protected override bool canBeCollected() {
		return true;
	}
}
