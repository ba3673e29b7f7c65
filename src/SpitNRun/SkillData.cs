/*
 * Tracks upgrade levels from 0 to 3 for four skill types in a dictionary, persisted through items
 * shaped like LevelData's. A collected SkillPowerup raises its skill by one, refreshes the HUD
 * and, for Health and Reservoir, applies an immediate effect on the current run. Also returns
 * stage prefab instances and localized names and descriptions per skill.
 */
using System.Collections.Generic;
using UnityEngine;
using CalbeVio.PersistentFullMaps;
using CalbeVio.Persistence;

namespace SpitNRun
{
	public class SkillData
	{
		public const int minSkillLevel = 0;
		public const int maxSkillLevel = 3;

		/// <summary>
		/// After construction it holds an entry for each of allSkillTypes; indexing any other
		/// SkillType throws KeyNotFoundException.
		/// </summary>
		private Dictionary<SkillType, int> skillData;

		public SkillType[] allSkillTypes { get; private set; }

		public SkillData()
		{
			skillData = new Dictionary<SkillType, int>();
			// Must be assigned before Reset, which adds one zeroed entry per listed type.
			allSkillTypes = new SkillType[] { SkillType.Health, SkillType.Sleep, SkillType.Reservoir, SkillType.Refill };
			Reset();
		}

		public void Reset()
		{
			skillData.Clear();

			foreach (SkillType skillType in allSkillTypes)
			{
				skillData.Add(skillType, 0);
			}
		}

		/// <summary>
		/// Loaded values go through SetSkillLevel, so a saved value out of range is clamped.
		/// </summary>
		public List<PersistentItem> GetItemsForPersistOperations()
		{
			List<PersistentItem> ret = new List<PersistentItem>
			{
				new PersistentIntItem(SaveKey.keySleepLevel, skillData[SkillType.Sleep], (int obj) => { SetSkillLevel(SkillType.Sleep, obj); }),
				new PersistentIntItem(SaveKey.keyEnergyLevel, skillData[SkillType.Health], (int obj) => { SetSkillLevel(SkillType.Health, obj); }),
				new PersistentIntItem(SaveKey.keySalivaAmountLevel, skillData[SkillType.Reservoir], (int obj) => { SetSkillLevel(SkillType.Reservoir, obj); }),
				new PersistentIntItem(SaveKey.keySalivaRefillLevel, skillData[SkillType.Refill], (int obj) => { SetSkillLevel(SkillType.Refill, obj); }),
			};
			return ret;
		}

		public void _debugSetMaxSkillLevel(SkillType t)
		{
			if (Debug.isDebugBuild)
			{
				SetSkillLevel(t, maxSkillLevel);
			}
		}

		/// <summary>
		/// Clamps into the allowed range, e.g. 5 becomes 3 and -1 becomes 0.
		/// </summary>
		private void SetSkillLevel(SkillType type, int level)
		{
			level = Mathf.Min(Mathf.Max(minSkillLevel, level), maxSkillLevel);
			skillData[type] = level;
		}

		public int getLevel(SkillType type)
		{
			// Clamps again when reading, so callers never see a value outside 0 to 3.
			return Mathf.Min(Mathf.Max(minSkillLevel, skillData[type]), maxSkillLevel);
		}

		public void SkillCollected(SkillPowerup p)
		{
			if (p != null)
			{
				// At the maximum the level stays at 3, yet the HUD refresh and the Health or
				// Reservoir effect below still run; Sleep and Refill change only the level.
				SetSkillLevel(p.skillType, skillData[p.skillType] + 1);

				GameManager.hud.RefreshAllValues();

				switch (p.skillType)
				{
					case SkillType.Health:
						GameManager.runData.addFullEnergy();
						break;

					case SkillType.Reservoir:
						GameManager.runData.drinkSalivaCan();
						break;
				}
			}
		}
		
		/// <summary>
		/// Each call instantiates a new copy of the matching prefab; types without a case return
		/// null.
		/// </summary>
		public StageObject getSkillStageObject(SkillType type)
		{
			switch(type)
			{
			case SkillType.Health:	return (StageObject)MonoBehaviour.Instantiate(MenuSystem.Instance.fullScreenSpawner.stagePUHeartPrefab);
			case SkillType.Sleep:	return (StageObject)MonoBehaviour.Instantiate(MenuSystem.Instance.fullScreenSpawner.stagePUClockPrefab);
			case SkillType.Reservoir:return (StageObject)MonoBehaviour.Instantiate(MenuSystem.Instance.fullScreenSpawner.stagePUSplatPrefab);
			case SkillType.Refill:	return (StageObject)MonoBehaviour.Instantiate(MenuSystem.Instance.fullScreenSpawner.stagePUCanPrefab);
			}
			return null;
		}

		/// <summary>
		/// Types without a case return null from both getSkillName and getSkillDescription.
		/// </summary>
		public static string getSkillName(SkillType type)
		{
			switch(type)
			{
			case SkillType.Health:	    return GameManager.getLocalizedText("_SkillNameHealth");
			case SkillType.Sleep:	    return GameManager.getLocalizedText("_SkillNameSleep");
			case SkillType.Reservoir:   return GameManager.getLocalizedText("_SkillNameReservoir");
			case SkillType.Refill:	    return GameManager.getLocalizedText("_SkillNameRefill");
			}
			return null;
		}

		public static string getSkillDescription(SkillType type)
		{
			switch(type)
			{
			case SkillType.Health:	    return GameManager.getLocalizedText("_SkillDescHealth");
			case SkillType.Sleep:	    return GameManager.getLocalizedText("_SkillDescSleep");
			case SkillType.Reservoir:   return GameManager.getLocalizedText("_SkillDescReservoir");
			case SkillType.Refill:	    return GameManager.getLocalizedText("_SkillDescRefill");
			}
			return null;
		}
	}
}
