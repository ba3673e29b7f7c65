/*
 * Holds one level's saved progress: best time, stars and rating, win and unlock flags, and the
 * unique ids of the key and skill powerups collected in it. The constructor resets the fields,
 * then loads them from a per-level file through GameManager's batch load; Save writes them back
 * through the same list of persistent items, whose callbacks write loaded values into the fields.
 * Unlock, updateBestResults and powerup collection change the state, and the first two save right
 * away. Static switch tables map each LevelType to its scene name, diamond requirement, keys
 * needed to enter, key count, continue cost and localized name.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using SpitNRun;
using CalbeVio.PersistentFullMaps;
using CalbeVio.Persistence;

namespace SpitNRun
{
	public class LevelData
	{
		public LevelType levelType {
			get;
			private set;
		}

		public int sortIndex {
			get;
			private set;
		}
		
		public bool hasBeenWon {
			get;
			private set;
		}
		
		public float bestTime {
			get;
			private set;
		}
		
		public int bestStars {
			get;
			private set;
		}
		
		public Achievement.Rating bestRating {
			get;
			private set;
		}
		
		public bool unlocked {
			get;
			private set;
		}
		
		/// <summary>
		/// Lists of powerup uniqueIds; null means nothing collected yet, and the count getters
		/// treat null as 0.
		/// </summary>
		List<Int32> collectedKeys;
		List<Int32> collectedSkills;
		
		public float levelGoldTime {
			get {return AchievementLevel.getLevelGoldTime(levelType);}
		}
		
		/// <summary>
		/// Derived from the level's numeric enum value in the constructor; Load and Save both read
		/// and write this file.
		/// </summary>
		public string levelFileName;
		
		public LevelData(LevelType lt, int sortIdx)
		{
			levelType = lt;
            sortIndex = sortIdx;

			// Reset runs before Load so every field holds its default before saved values are
			// applied.
			Reset();
			
			// The file key is the enum's integer as text, e.g. a LevelType with value 3 gives "3".
			levelFileName = GameManager.GetFilenameLevelData(""+(int)levelType);
			Load();
		}

		/// <summary>
		/// Strips underscores from the enum name, e.g. LevelForrest_A gives "LevelForrestA".
		/// </summary>
		public static string getSceneName(LevelType lt)
		{
			string s = lt.ToString();
			return s.Replace("_","");
		}

		/// <summary>
		/// Only the five A levels are free of the diamond; SelectLevel, every B to D level,
		/// LevelEnd_A and any other value need it.
		/// </summary>
		public static bool needsDiamond(LevelType lt)
		{
			switch(lt)
			{
			case LevelType.LevelForrest_A:
			case LevelType.LevelHorror_A:
			case LevelType.LevelWinter_A: 
			case LevelType.LevelWildWest_A:
			case LevelType.LevelJungle_A:   return false;
			default: return true;
			}
		}

        /// <summary>
        /// Keys spent to unlock: 0 for LevelForrest_A and SelectLevel, then 1 to 4 for tiers A to
        /// D, 20 for LevelEnd_A; unknown values log and cost 0.
        /// </summary>
        public static int getKeyCountToEnter(LevelType lt)
        {
            switch (lt)
            {
                case LevelType.LevelForrest_A:
                case LevelType.SelectLevel:         return 0;
                case LevelType.LevelHorror_A:
                case LevelType.LevelWinter_A: 
                case LevelType.LevelWildWest_A:
                case LevelType.LevelJungle_A:       return 1;
                case LevelType.LevelForrest_B:
                case LevelType.LevelHorror_B:
                case LevelType.LevelWinter_B:
                case LevelType.LevelWildWest_B:
                case LevelType.LevelJungle_B:       return 2;
                case LevelType.LevelForrest_C:
                case LevelType.LevelHorror_C:
                case LevelType.LevelWinter_C:
                case LevelType.LevelWildWest_C:
                case LevelType.LevelJungle_C:       return 3;
                case LevelType.LevelForrest_D:
                case LevelType.LevelHorror_D:
                case LevelType.LevelWinter_D:
                case LevelType.LevelWildWest_D:
                case LevelType.LevelJungle_D:       return 4;
                case LevelType.LevelEnd_A:          return 20;

                default:
                    Debug.LogError("ERROR unknown LevelType:" + lt);
                    return 0;
            }
        }

		public static string getLevelName(LevelType lt)
		{
			string langID = string.Empty;
			// SelectLevel returns an empty name without a lookup; an unknown type logs and still
			// looks up the empty langID.
			switch(lt)
			{
			case LevelType.SelectLevel:		    return string.Empty;
			case LevelType.LevelForrest_A:		langID = "_Level1A";        break;
            case LevelType.LevelHorror_A:       langID = "_Level2A";        break;
            case LevelType.LevelWinter_A:       langID = "_Level5A";        break;
            case LevelType.LevelWildWest_A:     langID = "_Level4A";        break;
            case LevelType.LevelJungle_A:       langID = "_Level3A";        break;
			case LevelType.LevelForrest_B:		langID = "_Level1B";        break;
            case LevelType.LevelHorror_B:       langID = "_Level2B";        break;
            case LevelType.LevelWinter_B:       langID = "_Level5B";        break;
            case LevelType.LevelWildWest_B:     langID = "_Level4B";        break;
            case LevelType.LevelJungle_B:       langID = "_Level3B";        break;
			case LevelType.LevelForrest_C:		langID = "_Level1C";        break;
            case LevelType.LevelHorror_C:       langID = "_Level2C";        break;
            case LevelType.LevelWinter_C:       langID = "_Level5C";        break;
            case LevelType.LevelWildWest_C:     langID = "_Level4C";        break;
            case LevelType.LevelJungle_C:       langID = "_Level3C";        break;
			case LevelType.LevelForrest_D:		langID = "_Level1D";        break;
            case LevelType.LevelHorror_D:       langID = "_Level2D";        break;
            case LevelType.LevelWinter_D:       langID = "_Level5D";        break;
            case LevelType.LevelWildWest_D:     langID = "_Level4D";        break;
            case LevelType.LevelJungle_D:       langID = "_Level3D";        break;
			case LevelType.LevelEnd_A:		    langID = "_LevelEnd";       break;

			default:
				Debug.LogError("ERROR unknown LevelType:"+lt);
                break;
			}
			return GameManager.getLocalizedText(langID);
		}

		public int getLevelKeyCount()
		{
            return getLevelKeyCount(levelType);
		}

        /// <summary>
        /// Returns tier plus one: 1 for LevelForrest_A and SelectLevel, 2 for the other A levels,
        /// up to 5 for D levels; LevelEnd_A and unknown values give 0.
        /// </summary>
        public static int getLevelKeyCount(LevelType lt)
        {
			switch(lt)
			{
			case LevelType.LevelForrest_A:
			case LevelType.SelectLevel:			return 1;
            case LevelType.LevelHorror_A:
            case LevelType.LevelWinter_A:
            case LevelType.LevelWildWest_A:
            case LevelType.LevelJungle_A:
				return 2;
            case LevelType.LevelForrest_B:
            case LevelType.LevelHorror_B:
            case LevelType.LevelWinter_B:
            case LevelType.LevelWildWest_B:
            case LevelType.LevelJungle_B:
				return 3;
            case LevelType.LevelForrest_C:
            case LevelType.LevelHorror_C:
            case LevelType.LevelWinter_C:
            case LevelType.LevelWildWest_C:
            case LevelType.LevelJungle_C:
				return 4;
            case LevelType.LevelForrest_D:
            case LevelType.LevelHorror_D:
            case LevelType.LevelWinter_D:
            case LevelType.LevelWildWest_D:
            case LevelType.LevelJungle_D:
				return 5;
			
			case LevelType.LevelEnd_A:
				return 0;
			
			default:
                Debug.LogError("ERROR unknown LevelType:" + lt);
				return 0;
			}
        }

        public int getAtPlaceContinueStarCost()
        {
            return getAtPlaceContinueStarCost(levelType);
        }

        /// <summary>
        /// Continue cost grows by 10 per tier, 20 for A up to 50 for D; LevelEnd_A matches D at 50
        /// and SelectLevel costs 1.
        /// </summary>
        public static int getAtPlaceContinueStarCost(LevelType lt)
        {
			switch(lt)
			{
			case LevelType.SelectLevel:	        return 1;
			case LevelType.LevelForrest_A:
			case LevelType.LevelHorror_A:
			case LevelType.LevelWinter_A:    
			case LevelType.LevelWildWest_A:
			case LevelType.LevelJungle_A: 	    return 20;
			case LevelType.LevelForrest_B:
			case LevelType.LevelHorror_B:
			case LevelType.LevelWinter_B:
			case LevelType.LevelWildWest_B:
			case LevelType.LevelJungle_B:	    return 30;
			case LevelType.LevelForrest_C:
			case LevelType.LevelHorror_C:
			case LevelType.LevelWinter_C:
			case LevelType.LevelWildWest_C:
			case LevelType.LevelJungle_C:	    return 40;
			case LevelType.LevelForrest_D:
			case LevelType.LevelHorror_D:
			case LevelType.LevelWinter_D:
			case LevelType.LevelWildWest_D:
			case LevelType.LevelJungle_D:	    return 50;
			
			case LevelType.LevelEnd_A:          return 50;
			
			default:
				Debug.LogError("ERROR unknown LevelType:"+lt);
				return 0;
			}
        }

        public string name
        {
            get {
                return getLevelName(levelType);
            }
        }
		
		/// <summary>
		/// Checks run in order: already unlocked, then missing diamond, then key payment; each
		/// refusal only logs and changes nothing.
		/// </summary>
		public void Unlock()
		{
			if(unlocked)
			{
				Debug.LogError("Trying to unlock an unlocked level");
				return;
			}
			
			if(needsDiamond(levelType) && !GameManager.gameData.levelGemPurchased)
			{
				Debug.LogError("Trying to unlock a diamond level without diamond");
				return;
			}
			
			// Only when DidSpendKey returns true for the entry cost is the level marked unlocked
			// and saved.
			if(GameManager.gameData.DidSpendKey(getKeyCountToEnter(levelType)))
			{
				unlocked=true;
				Save();
			}
			else
			{
				Debug.LogError("Trying to unlock having not enough keys");
			}
		}
		
		/// <summary>
		/// The run must belong to this very instance; LevelData does not overload ==, so this is a
		/// reference comparison.
		/// </summary>
		public void updateBestResults(CurrentRunData runData)
		{
			if(runData.level!=this)
			{
				Debug.Log("ERROR - trying to update with wrong runData");
				return;
			}

			// A run counts as won on LevelEnd_A, or when its last checkpoint exists and is of type
			// End; the first operand keeps the type read from a missing checkpoint.
			if(levelType == LevelType.LevelEnd_A || (runData.lastCheckpoint && runData.lastCheckpoint.type == CheckpointType.End))
			{
				hasBeenWon = true;
				// bestTime starts at float.MaxValue, so the first win always replaces it; e.g.
				// 42.5 then a 40.1 run gives 40.1.
				bestTime=Mathf.Min(bestTime,runData.levelTime);
				bestStars=Mathf.Max(bestStars,runData.getCollectedStarsCount());
				// Ratings are compared as integers, so a higher enum value counts as better and is
				// kept.
				bestRating=(Achievement.Rating)Mathf.Max((int)bestRating,(int)runData.rating);

				Save();
			}
		}

		public bool isWinter()
		{
			return isWinter(levelType);
		}

		public static bool isWinter(LevelType t)
		{
			// Relies on enum declaration order: every value declared between LevelWinter_A and
			// LevelWinter_D counts as winter.
			return t >= LevelType.LevelWinter_A && t <= LevelType.LevelWinter_D;
		}
		
		public int getCollectedKeyCount()
		{
			return collectedKeys == null ? 0 : collectedKeys.Count;
		}

		public int getCollectedSkillCount()
		{
			return collectedSkills == null ? 0 : collectedSkills.Count;
		}

		/// <summary>
		/// Key and skill powerups are stored by uniqueId in separate lists created on first use; a
		/// repeated id is logged and not added, and any other powerup type is only logged.
		/// </summary>
		public void didCollectPowerup(Powerup p)
		{
			KeyPowerup keyPowerup = p as KeyPowerup;

			if (keyPowerup != null)
			{
				if (collectedKeys == null)
				{
					collectedKeys = new List<int>();
					collectedKeys.Add(p.uniqueId);
				}
				else if (collectedKeys.Contains(p.uniqueId))
				{
					Debug.LogError("KeyPowerup already collected!");
				}
				else
				{
					collectedKeys.Add(p.uniqueId);
				}
			}
			else
			{
				SkillPowerup skillPowerup = p as SkillPowerup;
				if (skillPowerup != null)
				{
					if (collectedSkills == null)
					{
						collectedSkills = new List<int>();
						collectedSkills.Add(p.uniqueId);
					}
					else if (collectedSkills.Contains(p.uniqueId))
					{
						Debug.LogError("SkillPowerup already collected!");
					}
					else
					{
						collectedSkills.Add(p.uniqueId);
					}
				}
				else
				{
					Debug.LogError("Powerup cannot be saved in LevelData: " + p);
				}
			}
		}

		/// <summary>
		/// Hides already-collected powerups after a reload by deactivating members of
		/// KeyPowerup.all and SkillPowerup.all whose ids are stored; powerups not in those
		/// collections at call time stay visible.
		/// </summary>
		public void RefreshPowerupsAfterLevelLoad()
		{
			if(collectedKeys!=null && collectedKeys.Count > 0)
			{
				foreach(KeyPowerup kp in KeyPowerup.all)
				{
					if(collectedKeys.Contains(kp.uniqueId))
					{
						kp.gameObject.SetActive(false);
					}
				}
			}
			if (collectedSkills != null && collectedSkills.Count > 0)
			{
				foreach (SkillPowerup sp in SkillPowerup.all)
				{
					if (collectedSkills.Contains(sp.uniqueId))
					{
						sp.gameObject.SetActive(false);
					}
				}
			}
		}
		
		/// <summary>
		/// Clears progress in memory only, with no Save; levelType, sortIndex and levelFileName
		/// stay as they are.
		/// </summary>
		public void Reset()
		{
			bestStars=0;
			bestRating=Achievement.Rating.None;
			bestTime=float.MaxValue;
			hasBeenWon=false;
			unlocked=false;
			collectedKeys=null;
			collectedSkills=null;
		}

		/// <summary>
		/// Collected skills do not count; a level is played once won or once at least one key is
		/// collected in it.
		/// </summary>
		public bool hasBeenPlayed
		{
			get{
				return hasBeenWon || getCollectedKeyCount()>0;
			}
		}
		
		public void Load()
		{
            int levelIdx = 0;
			List<PersistentItem> list = GetItemsForPersistOperations();
			// The level-id item defaults to 0 and its callback writes into the local levelIdx,
			// read after the batch load.
			list.Add( new PersistentIntItem(SaveKey.keyLevelId, 0, (int obj) => { levelIdx = obj; } ) );
            GameManager.loadFileBatch(levelFileName, list);

            // check in case someone copies/renames save files from another level
            if (levelIdx != 0 && levelIdx != (int)levelType)
            {
                Debug.Log("ERROR: wrong level file .. hacker did a copy-rename???");
                Reset();
            }
		}
		
		public void Save()
		{
			List<PersistentItem> list = GetItemsForPersistOperations();
			// Writes this level's id, which Load compares against to detect a file belonging to
			// another level.
			list.Add( new PersistentIntItem(SaveKey.keyLevelId, (int)levelType));
            GameManager.saveFileBatch(levelFileName, list);
		}

		/// <summary>
		/// Each item carries the current field value for saving and a callback that writes the
		/// field back on loading; Load and Save both build on this list, so its keys tie the file
		/// format to these fields. bestRating is stored as an int under keyBestScore.
		/// </summary>
		public List<PersistentItem> GetItemsForPersistOperations()
		{
			List<PersistentItem> ret = new List<PersistentItem>
			{
				new PersistentIntItem(SaveKey.keyBestStars, bestStars, (int obj) => { bestStars = obj; }),
				new PersistentIntItem(SaveKey.keyBestScore, (int)bestRating, (int obj) => { bestRating = (Achievement.Rating)obj; }),
				new PersistentFloatItem(SaveKey.keyBestTime, bestTime, (float obj) => { bestTime = obj; }),
				new PersistentBoolItem(SaveKey.keyHasBeenWon, hasBeenWon, (bool obj) => { hasBeenWon = obj; }),
				new PersistentBoolItem(SaveKey.keyLevelUnlocked, unlocked, (bool obj) => { unlocked = obj; }),
				new PersistentIntsItem(SaveKey.keyLevelCollectedKeys, collectedKeys, (List<Int32> obj) => { collectedKeys = obj; }),
				new PersistentIntsItem(SaveKey.keyLevelCollectedSkills, collectedSkills, (List<int> obj) => { collectedSkills = obj; })
			};
			return ret;
		}
	}

} // namespace
