/*
 * Holds the player's lasting profile (star and key balances, skills, settings, level gem and
 * customization purchases) and persists it to General.sav. The constructor first sets defaults
 * with Reset and then loads, so the file's values override the defaults.
 * GetItemsForPersistOperations builds one item list used for both directions: each item carries
 * the current value for saving and a setter applied on loading. The skill and both customization
 * objects append their own items to the same list.
 */
using CalbeVio.Persistence;
using UnityEngine;
using System.Collections.Generic;

namespace SpitNRun
{
	public class GameData
	{
		public int levelSelectCheckpointId = int.MaxValue;
		public bool offerwallWasOpened;
		public float globalVolume;
		public float musicVolume;
		public float joystickScale;
		public bool showShadowPlayer;
		public bool showShadowEnemy;
		public bool showEnemyHitPosition;

		/// <summary>
		/// The level gem price in stars is the sum of both parts, 1239 + 3761 = 5000.
		/// </summary>
		int gemPricePartA = 1239;
		int gemPricePartB = 3761;

		List<int> purchasedPlayerCustomizations;

		public int allFoundStars { get; private set; }

		public int allSpentStars { get; private set; }

		public int allPurchasedStars { get; private set; }

		public int allFoundKeys { get; private set; }

		public int allSpentKeys { get; private set; }

		public SkillData skillData { get; private set; }

		public bool levelGemPurchased { get; private set; }

		public PlayerCustomization boyCustomization { get; private set; }

		public PlayerCustomization girlCustomization { get; private set; }

		public Gender gender { get; private set; }

		/// <summary>
		/// Reset must run before Load because the item list reads skillData and the customization
		/// objects.
		/// </summary>
		public GameData()
		{
			Reset();

			Load();
		}

		public void GameReset()
		{
			// Keys and skills are cleared, but stars, purchases, customizations and settings are
			// kept.
			this.allFoundKeys = 0;
			this.allSpentKeys = 0;
			this.skillData.Reset();
		}

		public void Reset()
		{
			this.purchasedPlayerCustomizations = new List<int>();
			this.skillData = new SkillData();
			this.boyCustomization = new PlayerCustomization(Gender.Boy, null, null, null, null, null);
			this.girlCustomization = new PlayerCustomization(Gender.Girl, null, null, null, null, null);

			this.allFoundStars = 0;
			this.allSpentStars = 0;
			this.allPurchasedStars = 0;
			this.allFoundKeys = 0;
			this.allSpentKeys = 0;

			this.levelGemPurchased = false;   //levels gems
			this.offerwallWasOpened = false;
			this.globalVolume = 1.0f;
			this.musicVolume = 0.75f;
			// Load applies joystickScale after reading the file, so a saved scale replaces this
			// default.
			this.joystickScale = GameManager.getDefaultJoystickScale();
			this.showShadowPlayer = true;
			this.showShadowEnemy = true;
			this.showEnemyHitPosition = true;
			gender = SpitNRun.Gender.Boy;
		}

		private void Load()
		{
			GameManager.loadFileBatch("General.sav", GetItemsForPersistOperations());

			GameManager.setJoystickScale(joystickScale);
		}

		public void Save()
		{
			GameManager.saveFileBatch("General.sav", GetItemsForPersistOperations());

			Achievement.PersistAchievementsToSent();
		}

		public List<PersistentItem> GetItemsForPersistOperations()
		{
			List<PersistentItem> toReturn = new List<PersistentItem>
			{
				new PersistentIntItem(
					SaveKey.keyAllFoundStars,
					this.allFoundStars,
					(obj) => this.allFoundStars = obj),

				new PersistentIntItem(
					SaveKey.keyAllPurchasedStars,
					this.allPurchasedStars,
					(obj) => this.allPurchasedStars = obj),

				new PersistentIntItem(
					SaveKey.keyAllSpentStars,
					this.allSpentStars,
					(obj) => this.allSpentStars = obj),

				new PersistentBoolItem(
					SaveKey.keyDiamond,
					this.levelGemPurchased,
					(obj) => this.levelGemPurchased = this.levelGemPurchased || obj),

				new PersistentIntsItem(
					SaveKey.keyPurchasedCustomization,
					purchasedPlayerCustomizations,
					(obj) => 
					{
						// Saved customization ids are merged into the list, skipping ids already
						// present, so no id is stored twice.
						foreach (int co in obj)
						{
							if (!purchasedPlayerCustomizations.Contains(co))
							{
								purchasedPlayerCustomizations.Add(co);
							}
						}
					}),

				new PersistentIntItem(
					SaveKey.keyAllFoundKeys,
					this.allFoundKeys,
					(obj) => this.allFoundKeys = obj),

				new PersistentIntItem(
					SaveKey.keyAllSpentKeys,
					this.allSpentKeys,
					(obj) => this.allSpentKeys = obj),

				new PersistentFloatItem(
					SaveKey.keyGlobalVolume,
					globalVolume,
					(obj) => this.globalVolume = obj),

				new PersistentFloatItem(
					SaveKey.keyMusicVolume,
					musicVolume,
					(obj) => this.musicVolume = obj),

				new PersistentFloatItem(
					SaveKey.keyJoystickSize,
					joystickScale,
					(obj) => this.joystickScale = obj),

				new PersistentIntItem(
					SaveKey.keyLevelSelectChkpId,
					this.levelSelectCheckpointId,
					(obj) => this.levelSelectCheckpointId = obj),


				new PersistentBoolItem(
					SaveKey.keyShadowPlayer,
					this.showShadowPlayer,
					(obj) => this.showShadowPlayer = obj),

				new PersistentBoolItem(
					SaveKey.keyShadowEnemy,
					this.showShadowEnemy,
					(obj) => this.showShadowEnemy = obj),

				new PersistentBoolItem(
					SaveKey.keyEnemyHitPos,
					this.showEnemyHitPosition,
					(obj) => this.showEnemyHitPosition = obj),

				new PersistentBoolItem(
					SaveKey.keyGender,
					gender == SpitNRun.Gender.Boy,
					(obj) => gender = obj ? SpitNRun.Gender.Boy : SpitNRun.Gender.Girl),

				new PersistentBoolItem(
					SaveKey.keyOfferwallWasOpened,
					this.offerwallWasOpened,
					(obj) => this.offerwallWasOpened = obj)
			};

			// Skill and customization items share General.sav with the fields above, so each needs
			// its own keys.
			toReturn.AddRange(skillData.GetItemsForPersistOperations());
			toReturn.AddRange(boyCustomization.GetItemsForPersistOperations(SaveKey.keyBoyConfig));
			toReturn.AddRange(girlCustomization.GetItemsForPersistOperations(SaveKey.keyGirlConfig));

			return toReturn;
		}

		public bool showShotIndicator
		{
			get
			{
				LevelData data = GameManager.getCurrentLevelData();
				if (data == null)
				{
					return false;
				}
				else
				{
					return data.levelType == LevelType.LevelForrest_A;
				}
			}
		}

		public void RefundLevelGem()
		{
			this.levelGemPurchased = false;
		}

		public void BuyLevelGemWithIAP()
		{
			this.levelGemPurchased = true;
		}

		public void neverUseThisMethod()
		{
			// The parts move by opposite amounts, so their sum and the gem price stay 5000.
			gemPricePartA = gemPricePartA + 1;
			gemPricePartB = gemPricePartB - 1;
		}

		public void BuyLevelGemWithStars(int stars)
		{
			// Requires exactly the gem price and enough stars, e.g. 5000 passed with 6000
			// available; any other amount leaves state unchanged.
			if (stars == (gemPricePartA + gemPricePartB) && this.allAvailableStars >= stars)
			{
				DidSpendStar(stars);
				GameManager.LogGemPurchaseWithStars();
				this.levelGemPurchased = true;
			}
		}

		public void DidPuchaseStars(int amount)
		{
			// Floored at 0 so a negative amount cannot push purchased stars below zero.
			this.allPurchasedStars = Mathf.Max(this.allPurchasedStars + amount, 0);
			if (GameManager.hud != null)
			{
				GameManager.hud.RefreshStars();
				GameManager.hud.TouchKeyOrStar();
			}
		}

		public int allAvailableStars
		{
			get
			{
				// Found minus spent plus purchased, floored at 0; e.g. 10 found, 4 spent, 2
				// purchased gives 8, and 10 found with 12 spent gives 0.
				return Mathf.Max(this.allFoundStars - this.allSpentStars + this.allPurchasedStars, 0);
			}
		}

		/// <summary>
		/// Zero or negative amounts are ignored.
		/// </summary>
		public void DidCollectStar(int amount = 1)
		{
			if (amount > 0)
			{
				this.allFoundStars = this.allFoundStars + amount;
				if (GameManager.hud != null)
				{
					GameManager.hud.RefreshStars();
					GameManager.hud.TouchKeyOrStar();
				}
			}
		}

		public void DidSpendStar(int amount = 1)
		{
			if (amount > 0)
			{
				this.allSpentStars = this.allSpentStars + amount;
				if (GameManager.hud != null)
				{
					GameManager.hud.RefreshStars();
				}
			}
		}

		public int getAllAvailableKeys()
		{
			return this.allFoundKeys - this.allSpentKeys;
		}

		public void DidCollectKey(int amount = 1)
		{
			if (amount > 0)
			{
				this.allFoundKeys = this.allFoundKeys + amount;
				if (GameManager.hud != null)
				{
					GameManager.hud.TouchKeyOrStar();
				}
			}
		}

		public bool EnoughKeysAvailable(int amount)
		{
			return getAllAvailableKeys() - amount >= 0;
		}

		/// <summary>
		/// Returns false without changes when keys are short. An amount of 0 or less passes the
		/// check, spends nothing and still returns true after refreshing the HUD.
		/// </summary>
		public bool DidSpendKey(int amount)
		{
			if (!EnoughKeysAvailable(amount) )
			{
				return false;
			}
			if (amount > 0)
			{
				this.allSpentKeys = this.allSpentKeys + amount;
			}
			if (GameManager.hud != null)
			{
				GameManager.hud.RefreshKeys();
				GameManager.hud.TouchKeyOrStar();
			}
			return true;
		}

		public void SkillCollected(SkillPowerup p)
		{
			if (skillData != null)
			{
				skillData.SkillCollected(p);
			}
		}

		//--Customization

		public PlayerCustomization getCurrentPlayerCustomization()
		{
			// The active customization is chosen by the stored gender.
			return (gender == SpitNRun.Gender.Boy ? boyCustomization : girlCustomization);
		}

		public void SetCurrentPlayerCustomization(PlayerCustomization cust)
		{
			if (cust == null)
			{
				return;
			}

			// The customization's own gender selects which slot it replaces and becomes the active
			// gender.
			gender = cust.gender;

			if (gender == SpitNRun.Gender.Boy)
			{
				boyCustomization = cust;
			}
			else
			{
				girlCustomization = cust;
			}
		}

		public void PurchasePlayerCustomization(CustomBase c)
		{
			// With too few stars nothing happens; an already bought part is logged and not charged
			// again.
			if (this.allAvailableStars >= c.starPrice)
			{
				if (this.purchasedPlayerCustomizations.Contains(c.uniqueID))
				{
					//player has already a purchase for this configuration-part -> nothing changes.
					Debug.LogError("Try to buy a bought config " + c.nameKey);
				}
				else
				{
					DidSpendStar(c.starPrice);
					this.purchasedPlayerCustomizations.Add(c.uniqueID);
					GameManager.LogPlayerCustomizationPurchase(c);
				}
			}
		}

		public bool IsPlayerCustomizationPurchased(CustomBase c)
		{
			if (c == null)
			{
				return false;
			}
			return this.purchasedPlayerCustomizations.Contains(c.uniqueID);
		}
	}
}
