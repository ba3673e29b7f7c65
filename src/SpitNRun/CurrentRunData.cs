/*
 * Tracks the state of one level run (lives, energy, saliva, elapsed time, active checkpoint,
 * collected powerups) and keeps the HUD in step with every change. Energy and saliva limits and
 * the saliva refill rate come from skill levels in GameManager.gameData. Losing energy can cascade
 * into losing a life and then into game over. Run.sav is restored in two calls:
 * LoadBeforeLevelLoaded reads which level to open, and LoadAfterLevelDidLoad, called once that
 * level's scene exists, restores values, the checkpoint and already collected powerups. Save
 * writes the same keys back.
 */
using CalbeVio.Persistence;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace SpitNRun
{
	public class CurrentRunData
	{
		/// <summary>
		/// Refill multiplier bounds: 2/7 (about 0.286) at Refill skill level 0 and 0.5 at the top.
		/// </summary>
		private static float __minMultiplier = (float)2 / (float)7;
		private static float __maxMultiplier = 0.5f;
		/// <summary>
		/// Step per Refill level, (0.5 - 2/7) / 3 = 1/14 (about 0.071), so level 3 reaches exactly
		/// 0.5.
		/// </summary>
		private static float __levelFactor = (__maxMultiplier - __minMultiplier) / 3f;
		private static int initialLives = 3;

		public bool isContinued { get; private set; }
		public int lifes { get; private set; }
		public int energy { get; private set; }
		public float saliva { get; private set; }
		public LevelData level { get; private set; }
		public float levelTime { get; private set; }
		public Checkpoint lastCheckpoint { get; private set; }
		public Achievement.Rating rating { get; private set; }

		public List<StarPowerup> collectedStars { get; private set; }
		public List<EnergyPowerup> collectedEnergy { get; private set; }
		public List<DrinkPowerup> collectedDrinks { get; private set; }
		public List<LifePowerup> collectedLifes { get; private set; }

		public CurrentRunData()
		{
			this.collectedStars = new List<StarPowerup>();
			this.collectedEnergy = new List<EnergyPowerup>();
			this.collectedDrinks = new List<DrinkPowerup>();
			this.collectedLifes = new List<LifePowerup>();
			// resetAll calls setNewLevel, which clears these lists, so they must exist before this
			// call.
			resetAll();
		}

		public void setCheckpoint(Checkpoint p)
		{
			if (p && p != this.lastCheckpoint)
			{
				this.lastCheckpoint.DeactivateCheckpoint();
				this.lastCheckpoint = p;
				this.lastCheckpoint.ActivateCheckpoint();

				if (!p.silent)
				{
					GameManager.Play3DSound("checkPoint", p.transform, false);
				}
			}
		}

		public int getCollectedStarsCount()
		{
			return this.collectedStars.Count;
		}

		public int getCollectedLifesCount()
		{
			return this.collectedLifes.Count;
		}

		/// <summary>
		/// Health skill level plus 2, e.g. level 1 gives 3 energy.
		/// </summary>
		public int maxEnergy
		{
			get
			{
				return 2 + GameManager.gameData.skillData.getLevel(SkillType.Health);
			}
		}

		public void setEnergyToMax()
		{
			this.energy = maxEnergy;
			GameManager.hud.RefreshEnergy(maxEnergy, this.energy);
		}

		public void addLife()
		{
			this.lifes++;
			GameManager.hud.RefreshLives(this.lifes);
		}

		/// <summary>
		/// Returns true only when the game is over. With lives left, one is taken and the player
		/// restarts with zero energy; e.g. lifes 1 becomes 0 and returns false. A later call with 0
		/// lives triggers game over.
		/// </summary>
		public bool LifeLost()
		{
			if (this.lifes > 0)
			{
				this.lifes--;
				this.energy = 0;
				GameManager.hud.RefreshLives(this.lifes);
				GameManager.hud.RefreshEnergy(maxEnergy, this.energy);
				GameManager.player.StartLifeLostBehaviour();
				return false;
			}
			else
			{
				this.lifes = 0;
				this.energy = 0;
				GameManager.hud.RefreshLives(this.lifes);
				GameManager.hud.RefreshEnergy(maxEnergy, this.energy);
				GameManager.player.StartGameOverBehaviour(true);
				return true;
			}
		}

		public void SetCalculatedRating(Achievement.Rating rating)
		{
			this.rating = rating;
		}

		// Salivavity
		public float salivaRefillMultiplier
		{
			get
			{
				// Refill skill level L gives 2/7 + L/14 saliva per second of level time; level 0
				// gives about 0.286, level 2 about 0.429.
				return __minMultiplier + GameManager.gameData.skillData.getLevel(SkillType.Refill) * __levelFactor;
			}
		}

		public float maxSaliva
		{
			get
			{
				// Reservoir skill level plus 2, e.g. level 0 holds 2 saliva.
				return 2 + GameManager.gameData.skillData.getLevel(SkillType.Reservoir);
			}
		}

		/// <summary>
		/// Each use costs exactly 1 saliva; with 0.9 left nothing is spent and false is returned.
		/// </summary>
		public bool useSaliva()
		{
			if (this.saliva >= 1)
			{
				this.saliva -= 1;
				GameManager.hud.RefreshSaliva(maxSaliva, this.saliva);
				return true;
			}
			else
			{
				return false;
			}
		}

		public void drinkSalivaCan()
		{
			refillSaliva(maxSaliva);
		}

		void refillSaliva(float amount)
		{
			// The clamp keeps saliva within 0..maxSaliva, so a full can or a long frame never
			// overfills the reservoir.
			this.saliva = Mathf.Clamp(this.saliva + amount, 0, maxSaliva);
			GameManager.hud.RefreshSaliva(maxSaliva, this.saliva);
		}

		public bool isSalivaFull
		{
			get
			{
				return this.saliva >= maxSaliva;
			}
		}

		public bool isLowEnergy()
		{
			return this.energy < maxEnergy;
		}

		public void addFullEnergy()
		{
			this.energy = maxEnergy;
			GameManager.hud.RefreshEnergy(maxEnergy, this.energy);
		}

		bool CannotLooseLife
		{
			get
			{
				return this.level.levelType == LevelType.LevelForrest_A; //first level never looses a life
			}
		}

		/// <summary>
		/// Returns true while the player survives the hit on energy alone. Energy 2 drops to 1; at
		/// energy 1 or less the first level refills energy to max, and other levels zero it and
		/// hand over to LifeLost.
		/// </summary>
		public bool EnergyLost()
		{
			if (this.energy > 1)
			{
				this.energy--;
				GameManager.hud.RefreshEnergy(maxEnergy, this.energy);
				GameManager.player.StartEnergyLostBehaviour();
				return true;
			}
			else
			{
				if (CannotLooseLife)
				{
					this.energy = maxEnergy;
					GameManager.hud.RefreshEnergy(maxEnergy, this.energy);
					GameManager.player.StartEnergyLostBehaviour();
					return true;
				}
				else
				{
					this.energy = 0;
					LifeLost();
					return false;
				}
			}
		}

		public bool isGameOver()
		{
			// True only when both lives and energy are at zero or below; after LifeLost takes the
			// last life it is already true, since energy is zeroed too.
			return !(this.lifes > 0 || this.energy > 0);
		}

		public void ResetForGoingBackToLevelSelect()
		{
			// Nothing is reset when the player holds more than initialLives (3) lives, so a run
			// with extra lives keeps its lives, energy and saliva.
			if (this.lifes <= initialLives)
			{
				this.lifes = initialLives;
				this.energy = maxEnergy;
				this.saliva = maxSaliva;

				if (GameManager.hud != null)  //HUD will be null on level select scene
				{
					GameManager.hud.RefreshAllValues();
				}
			}
		}

		public void resetAll()
		{
			// Saliva and energy maxima read the current skill levels, so resetting after a skill
			// change uses the new limits.
			this.lifes = initialLives;
			this.saliva = maxSaliva;
			this.energy = maxEnergy;
			setNewLevel();
			this.isContinued = false;

			if (GameManager.hud != null)  //HUD will be null on level select scene
			{
				GameManager.hud.RefreshAllValues();
			}
		}

		public void setNewLevel()
		{
			this.level = GameManager.getCurrentLevelData();

			// Without level data the previous time, rating, checkpoint and collected lists stay as
			// they were.
			if (this.level == null)
			{
				return;
			}

			this.levelTime = 0.0f;
			this.rating = Achievement.Rating.None;
			if (Checkpoint.startCheckpoint != null)
			{
				this.lastCheckpoint = Checkpoint.startCheckpoint;           //set directly, instead of set checkpoint to prevent sound playing
				this.lastCheckpoint.ActivateCheckpoint();
			}
			else
			{
				this.lastCheckpoint = null;
				Debug.LogError("Last Checkpoint not set." + Application.loadedLevelName);
			}
			// All four collected lists are emptied so powerups from the previous level are not
			// saved with the new one.
			this.collectedStars.Clear();
			this.collectedLifes.Clear();
			this.collectedEnergy.Clear();
			this.collectedDrinks.Clear();
			this.isContinued = false;
		}

		public void addTime(float delta)
		{
			// Time and saliva only advance while the player can be steered.
			if (GameManager.player != null && GameManager.player.canBeSteered)
			{
				this.levelTime += delta;
				// Saliva refills in proportion to frame time; e.g. a 0.5 s frame at Refill level 0
				// adds 0.5 * 2/7, about 0.143.
				refillSaliva(delta * salivaRefillMultiplier);

				if (GameManager.hud)
				{
					GameManager.hud.RefreshTime();
				}
			}
		}

		/// <summary>
		/// Unrecognised powerup types are only logged and are not stored in any list.
		/// </summary>
		public void didCollectPowerup(Powerup p)
		{
			if (p is StarPowerup)
			{
				this.collectedStars.Add((StarPowerup)p);
			}
			else if (p is LifePowerup)
			{
				this.collectedLifes.Add((LifePowerup)p);
			}
			else if (p is EnergyPowerup)
			{
				this.collectedEnergy.Add((EnergyPowerup)p);
			}
			else if (p is DrinkPowerup)
			{
				this.collectedDrinks.Add((DrinkPowerup)p);
			}
			else
			{
				Debug.LogError("Powerup cannot be saved in rundata:" + p);
			}
		}

		public LevelType LoadBeforeLevelLoaded()
		{
			if (GameManager.ExistRunData())
			{
				// Reads the level saved by Save under keyRunCurLevel; isContinued stays true until
				// LoadAfterLevelDidLoad clears it.
				LevelType result = (LevelType)GameManager.loadInt("Run.sav", SaveKey.keyRunCurLevel, 0);
				this.isContinued = true;
				return result;
			}
			else
			{
				Debug.Log("ERROR - LoadBeforeLevelLoaded");
				return LevelType.Uninitialized;
			}
		}

		public void LoadAfterLevelDidLoad()
		{
			if (GameManager.ExistRunData())
			{
				// Level
				this.level = GameManager.getCurrentLevelData();

				// Checkpoint
				int checkPointId = int.MaxValue;

				List<PersistentItem> persistItems = new List<PersistentItem>
				{
					new PersistentIntItem(
					SaveKey.keyRunLifes,
					0,
					(obj) => this.lifes = obj),

					new PersistentIntItem(
					SaveKey.keyRunEnergy,
					0,
					(obj) => this.energy = obj),

					new PersistentFloatItem(
					SaveKey.keyRunSaliva,
					0,
					(obj) => this.saliva = obj),

					new PersistentIntItem(
					SaveKey.keyRunCheckpoint,
					int.MaxValue,
					(obj) => checkPointId = obj),

					new PersistentFloatItem(
					SaveKey.keyRunTime,
					0,
					(obj) => this.levelTime = obj)
				};

				// Powerups listed in the save are deactivated in the scene and re-added to the run
				// lists, so they cannot be collected twice.
				persistItems.Add(
					GetPersistItemLoad<StarPowerup>(StarPowerup.all, this.collectedStars, SaveKey.keyRunCollectedStars));

				persistItems.Add(
					GetPersistItemLoad<EnergyPowerup>(EnergyPowerup.all, this.collectedEnergy, SaveKey.keyRunCollectedEnergy));

				persistItems.Add(
					GetPersistItemLoad<DrinkPowerup>(DrinkPowerup.all, this.collectedDrinks, SaveKey.keyRunCollectedDrinks));

				persistItems.Add(
					GetPersistItemLoad<LifePowerup>(LifePowerup.all, this.collectedLifes, SaveKey.keyRunCollectedLifes));

				GameManager.loadFileBatch("Run.sav", persistItems);


				if (checkPointId == int.MaxValue)
				{
					Debug.LogError("Checkpoint seems to be not persisted");
				}
				else
				{
					this.lastCheckpoint = null;
					if (this.lastCheckpoint == null)
					{
						this.lastCheckpoint = Checkpoint.getCheckpointWithId(checkPointId);
						if (this.lastCheckpoint)
						{
							this.lastCheckpoint.ActivateCheckpoint();
							// Loading at an End checkpoint means the level was already finished,
							// so the win is triggered at once.
							if (this.lastCheckpoint.type == CheckpointType.End)
							{
								GameManager.levelWon();
							}
						}
					}
					if (this.lastCheckpoint == null)
					{
						Debug.LogError("Persisted checkpoint not found");
						// A saved id that matches no checkpoint in the scene falls back to the
						// level's start checkpoint.
						this.lastCheckpoint = Checkpoint.startCheckpoint;//fall back to the start checkpoint
					}

					DynamicObject.ActivateAllAfterLoad();
				}

				//Reset some param
				this.isContinued = false;

				// HUD
				GameManager.hud.RefreshAllValues();

				// A saved run with no lives and no energy goes straight to game over once the HUD
				// is refreshed.
				if (isGameOver())
				{
					GameManager.player.StartGameOverBehaviour(false);
				}
			}
			else
			{
				Debug.Log("ERROR - LoadAfterLevelDidLoad");
			}
		}

		private PersistentItem GetPersistItemLoad<T>(
			List<T> allList,
			List<T> toWriteList,
			string saveKey)
			where T : Powerup
		{
			return new PersistentIntsItem(
				saveKey,
				null,
				(obj) =>
				{
					// For each saved id, scans allList for a powerup with that uniqueId. An active
					// match is moved into toWriteList and hidden; an inactive match is logged but
					// counted as found; no match at all logs a warning.
					if (obj != null && obj.Count > 0)
					{
						foreach (int id in obj)
						{
							bool found = false;
							foreach (T p in allList)
							{
								if (p.uniqueId == id)
								{
									if (p.gameObject.activeSelf) //skip items that are already collected
									{
										toWriteList.Add(p);
										p.gameObject.SetActive(false);
										found = true;
										break;
									}
									else
									{
										Debug.LogWarning("ERROR: possible double entry in savegame /" + p.uniqueId);
										found = true;
									}
								}
							}
							if (!found)
							{
								Debug.LogWarning("ERROR: powerup not found in level");
							}
						}
					}
				});
		}

		public void Save()
		{
			// No save happens without a current checkpoint, since its uniqueId is the restore
			// point.
			if (this.lastCheckpoint != null)
			{
				List<PersistentItem> persistItems = new List<PersistentItem>
				{
					new PersistentIntItem(
					SaveKey.keyRunLifes,
					this.lifes),

					new PersistentIntItem(
					SaveKey.keyRunEnergy,
					this.energy),

					new PersistentFloatItem(
					SaveKey.keyRunSaliva,
					this.saliva),

					new PersistentIntItem(
					SaveKey.keyRunCurLevel,
					(int)this.level.levelType),

					new PersistentIntItem(
					SaveKey.keyRunCheckpoint,
					this.lastCheckpoint.uniqueId),

					new PersistentFloatItem(
					SaveKey.keyRunTime,
					this.levelTime)
				};

				// Distinct drops repeated references so each powerup id is written at most once.
				persistItems.Add(
					GetPersistItemSave(collectedStars.Distinct().ToList(), SaveKey.keyRunCollectedStars));

				persistItems.Add(
					GetPersistItemSave(collectedDrinks.Distinct().ToList(), SaveKey.keyRunCollectedDrinks));

				persistItems.Add(
					GetPersistItemSave(collectedLifes.Distinct().ToList(), SaveKey.keyRunCollectedLifes));

				persistItems.Add(
					GetPersistItemSave(collectedEnergy.Distinct().ToList(), SaveKey.keyRunCollectedEnergy));

				GameManager.saveFileBatch("Run.sav", persistItems);
			}
		}

		private PersistentItem GetPersistItemSave<T>(
			List<T> list,
			string saveKey)
			where T : Powerup
		{
			// Only uniqueIds are saved; GetPersistItemLoad maps them back to scene objects through
			// each type's all list.
			var list2 = new List<int>();
			foreach (T p in list)
			{
				list2.Add(p.uniqueId);
			}

			return new PersistentIntsItem(
				saveKey,
				list2);
		}

		public void Erase()
		{
			GameManager.EraseRunData();
		}
	}
}
