/*
 * Skill pickup carrying a skill type, kept in a static list while it exists. Collecting it records
 * it in the current level data, passes it to the game data, spawns an effect, plays a sound and
 * shows a popup for its skill type.
 */
using System.Collections.Generic;
using UnityEngine;

public class SkillPowerup : SpitNRun.Powerup {
	private static List<SkillPowerup> _allPowerups = new List<SkillPowerup>();
	public static List<SkillPowerup> all { get { return _allPowerups; } }

	/// <summary>
	/// Read on collection to choose which skill popup to show.
	/// </summary>
	public SpitNRun.SkillType skillType;

	private float phase;

	#region Monobehaviour
	public override void Awake() {
		base.Awake();
		_allPowerups.Add(this);
	}

	void OnDestroy() {
		_allPowerups.Remove(this);
	}

	void Update() {
	}

	public static int getOverallCount()
	{
		return all.Count;
	}
	#endregion

	protected override void hasBeenCollected() {
		GameManager.getCurrentLevelData().didCollectPowerup(this);
		GameManager.gameData.SkillCollected(this);
		GameManager.createGetPowerupEffect(this.transform.position);
		GameManager.PlaySound("puSkill");

		MenuSystem.Instance.popupSpawner.PushSkillPopup(skillType);
	}
	protected override bool canBeCollected() {
		return true;
	}

}
