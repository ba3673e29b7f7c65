/*
 * A test screen for the billing layer. Start logs, builds the billing settings through init, and
 * registers a quit action for the back key; OnGUI then draws a column of buttons that each call
 * one private operation. init declares three products under global identifiers, maps them to
 * per-store identifiers, and passes everything to SpitAndRun.Helper.GetBillingSettings along with
 * nine callbacks that only write to the Unity log. Every operation reaches the biller through the
 * shared Settings field. buy, restore and invokePending first check IsAvailable, while the inject,
 * toggle and listing operations call straight through.
 */
using System.Linq;
using System;
using System.Collections.Generic;
using UnityEngine;
using CalbeVio.Billing;
using CalbeVio.Infrastructure;
using CalbeVio.Logging;
using CalbeVio.SpitAndRun;
using CalbeVio.UI;

namespace CalbeVio.Tests
{
	public class BillingTester : MonoBehaviour
	{
		// custom
		private static string SECRET_CONSUMABLE1 = "YOUR_SECRET_CONSUMABLE1";
		private static string SECRET_CONSUMABLE2 = "YOUR_SECRET_CONSUMABLE2";
		private static string SECRET_NONCONSUMABLE1 = "YOUR_SECRET_NONCONSUMABLE1";
		/// <summary>
		/// The GLOBAL_ identifiers are the keys used by buy and by the store maps in init. The
		/// LOCAL_ identifiers are the per-store values those maps translate them to.
		/// </summary>
		private static string GLOBAL_CONSUMABLE1 = "ID1";
		private static string GLOBAL_CONSUMABLE2 = "com.calbevio.spitandrun.android.googleplay.starschest";
		private static string LOCAL_CONSUMABLE1 = "com.calbevio.spitandrun.android.googleplay.starsbarrel";
		private static string LOCAL_CONSUMABLE1_AMA = "com.calbevio.spitandrun.android.amazon.starsbarrel";
		private static string GLOBAL_NONCONSUMABLE1 = "com.calbevio.spitandrun.android.googleplay.levelgem";

		/// <summary>
		/// These values feed the iOS and Amazon maps in init; LOCAL_CONSUMABLE1 and
		/// LOCAL_CONSUMABLE1_AMA above serve the same role for the Google Play and Amazon entries
		/// of the first consumable.
		/// </summary>
		private static string LOCAL_CONSUMABLE1_IOS = "com.alvelia.star5000";
		private static string LOCAL_CONSUMABLE2_IOS = "com.alvelia.star15000";
		private static string LOCAL_CONSUMABLE2_AMA = "com.calbevio.spitandrun.android.amazon.starschest";
		private static string LOCAL_NONCONSUMABLE1_IOS = "com.alvelia.gem";
		private static string LOCAL_NONCONSUMABLE1_AMA = "com.calbevio.spitandrun.android.amazon.levelgem";

		/// <summary>
		/// Stays null until init assigns it in Start, and every operation below dereferences it
		/// through GetBilling().
		/// </summary>
		private BillingSettings Settings;
		
		private void Start()
		{
			if (Logging.Logging.IsDebugging)
			{
				Logging.Logging.Log(this, "Start");
			}
			
			init();
			
			// The quit delegate is pushed only when the handler has no delegates, so this scene
			// does not stack a second quit action over one that is already registered.
			if (Singleton.Singleton<BackKeyHandler>.Instance.GetDelegateCount() == 0)
			{
				Singleton.Singleton<BackKeyHandler>.Instance.PushDelegate(delegate
				{
					Application.Quit();
				});
			}
		}
		
		private void Finished()
		{
			if (Logging.Logging.IsDebugging)
			{
				Logging.Logging.Log(this, "Finished!!!");
			}
		}

		/// <summary>
		/// Builds the product list and per-store maps, then stores the settings object returned by
		/// the helper in Settings. Nothing else in this class assigns Settings, so init must run
		/// before any button is used.
		/// </summary>
		private void init()
		{
			Network.NetworkSettings networkSettings = SpitAndRun.Helper.GetNetworkSettings();
			
			// Two consumables and one non-consumable, each with fallback title, description and
			// price text and a developer secret.
			List<ItemDefinition> itemDefinitions = new List<ItemDefinition>()
			{
				new ItemDefinition() { Identifier = GLOBAL_CONSUMABLE1, Type = ItemType.Consumable,
					FallbackDescription = "C D1", FallbackTitle = "C T1", FallbackPrice = "C P1", DeveloperSecret = SECRET_CONSUMABLE1 },
				new ItemDefinition() { Identifier = GLOBAL_CONSUMABLE2, Type = ItemType.Consumable,
					FallbackDescription = "C D2", FallbackTitle = "C T2", FallbackPrice = "C P2", DeveloperSecret = SECRET_CONSUMABLE2 },
				new ItemDefinition() { Identifier = GLOBAL_NONCONSUMABLE1, Type = ItemType.NonConsumable,
					FallbackDescription = "NC D1", FallbackTitle = "NC T1", FallbackPrice = "NC P1", DeveloperSecret = SECRET_NONCONSUMABLE1 }
			};
			
			// The Google Play map translates only GLOBAL_CONSUMABLE1, while the Amazon and iOS
			// maps below cover all three global identifiers.
			Dictionary<string, string> googlePlay = new Dictionary<string, string>()
			{
				{ GLOBAL_CONSUMABLE1, LOCAL_CONSUMABLE1 }
			};
			Dictionary<string, string> amazon = new Dictionary<string, string>()
			{
				{ GLOBAL_CONSUMABLE1, LOCAL_CONSUMABLE1_AMA },
				{ GLOBAL_CONSUMABLE2, LOCAL_CONSUMABLE2_AMA },
				{ GLOBAL_NONCONSUMABLE1, LOCAL_NONCONSUMABLE1_AMA }
			};
			Dictionary<string, string> iOS = new Dictionary<string, string>()
			{
				{ GLOBAL_CONSUMABLE1, LOCAL_CONSUMABLE1_IOS },
				{ GLOBAL_CONSUMABLE2, LOCAL_CONSUMABLE2_IOS },
				{ GLOBAL_NONCONSUMABLE1, LOCAL_NONCONSUMABLE1_IOS }
			};

			// The callbacks are passed by position: initialized, purchase verified, succeeded but
			// possibly cracked, cancelled, failed, refunded, restored, error, and persist.
			// Inserting or reordering one shifts the meaning of every later argument, because
			// several share the same delegate shape.
			Settings = SpitAndRun.Helper.GetBillingSettings(networkSettings, itemDefinitions, googlePlay, amazon, iOS,
				
				// onInitialized
				delegate(bool success)
				{
					Debug.Log("CalbeVio onInitialized: " + success);
					
					if (success)
					{
						// Settings is read through the field, which holds the new value only after
						// GetBillingSettings has returned and the assignment has completed.
						Debug.Log("CalbeVio Consumable item count: " +
						          Settings.GetBilling().GetConsumables().Count);
						foreach (Item item in Settings.GetBilling().GetConsumables())
						{
							Debug.Log("CalbeVio Consumable item : " +
							          item.Identifier + "/" +
							          item.Title + "/" +
							          item.Description + "/" +
							          item.Price + "/" +
							          item.Type);
						}
						
						Debug.Log("CalbeVio NonConsumable item count: " +
						          Settings.GetBilling().GetNonConsumables().Count);
						foreach (Item item in Settings.GetBilling().GetNonConsumables())
						{
							Debug.Log("CalbeVio NonConsumable item : " +
							          item.Identifier + "/" +
							          item.Title + "/" +
							          item.Description + "/" +
							          item.Price + "/" +
							          item.Type);
						}
					}
				},
				
				// onPurchaseAndVerificationSucceeded
				delegate(Item obj)
				{
					Debug.Log("CalbeVio onPurchaseAndVerificationSucceeded: " + obj.Identifier);
				},
				
				// onSucceededButPotentiallyCracked
				delegate(Item obj, string code)
				{
					Debug.Log("CalbeVio onSucceeded but potentially cracked: " + obj.Identifier + "/" + code);
				},
				
				// onCancelled
				delegate(Item obj)
				{
					Debug.Log("CalbeVio onCancelled: " + obj.Identifier);
				},
				
				// onFailed
				delegate(Item obj)
				{
					Debug.Log("CalbeVio onFailed: " + obj.Identifier);
				},
				
				// onRefunded
				delegate(Item obj)
				{
					Debug.Log("CalbeVio onRefunded: " + obj.Identifier);
				},
				
				//onRestored
				delegate(bool success)
				{
					Debug.Log("CalbeVio onRestored: " + success);
				},
				
				// onError
				delegate(Item obj, string msg, bool firstHandling)
				{
					Debug.Log("CalbeVio onError: " + obj.Identifier + "/" + msg + "/" + firstHandling);
				},
				
				// onPersist
				delegate(List<List<string>> args)
				{
					Debug.Log("CalbeVio onPersist: " + args.Count);
					// Each inner list is joined with a trailing ", " after every element, and
					// empty inner lists are skipped. For example, args[2] = ["a","b"] logs
					// "CalbeVio onPersist: (2)a, b, ".
					for (int i = 0; i < args.Count; i++)
					{
						string tmp = string.Empty;
						for (int j = 0; j < args[i].Count; j++)
						{
							tmp += args[i][j] + ", ";
						}
						if (args[i].Count > 0)
						{
							Debug.Log("CalbeVio onPersist: (" + i + ")" + tmp);
						}
					}
				}
			);
		}
		
		// operations
		
		private void buy(string id)
		{
			// If the biller is not available yet, the request is logged and dropped rather than
			// queued, and the same guard appears in restore and invokePending.
			if (!Settings.GetBilling().IsAvailable())
			{
				Debug.Log("CalbeVio Biller not ready");
				return;
			}

			Settings.GetBilling().Buy(id);
		}
		
		private void restore()
		{
			if (!Settings.GetBilling().IsAvailable())
			{
				Debug.Log("CalbeVio Biller not ready");
				return;
			}

			Settings.GetBilling().Restore();
		}
		
		private void injectConsumable()
		{
			// Injects four single-string lists: a marker string, a receipt text, a product
			// identifier and a numeric string. Here the identifier is the Google Play LOCAL_
			// value, whereas injectNonConsumable passes a GLOBAL_ identifier.
			Settings.GetBilling().InjectPersistentState(new List<List<string>>()
			{
				new List<string>() { "PAIDOUTIDC" }, new List<string>() { "dummy receipt" },
				new List<string>() { LOCAL_CONSUMABLE1 }, new List<string>() { "99" }
			});
		}

		private void invokePending()
		{
			if (!Settings.GetBilling().IsAvailable())
			{
				Debug.Log("CalbeVio Biller not ready");
				return;
			}

			Settings.GetBilling().InvokePendingTransactions();
		}

		private void invertNoVerifyResult()
		{
			// Toggles the test flag by reading its current value and writing back the negation.
			// Each press flips it, and the new value is logged.
			Settings.GetBilling().JustTestingDoNotUseSimulateVerifyNoResult =
				!Settings.GetBilling().JustTestingDoNotUseSimulateVerifyNoResult;
			Debug.Log("CalbeVio invertNoVerifyResult: " + Settings.GetBilling().JustTestingDoNotUseSimulateVerifyNoResult);
		}

		private void invertSandbox()
		{
			Settings.GetBilling().JustTestingDoNotUseSandbox =
				!Settings.GetBilling().JustTestingDoNotUseSandbox;
			Debug.Log("CalbeVio invertSandbox: " + Settings.GetBilling().JustTestingDoNotUseSandbox);
		}
		
		private void injectNonConsumable()
		{
			Settings.GetBilling().InjectPersistentState(new List<List<string>>()
			{
				new List<string>() { "PAIDOUTIDNC" }, new List<string>() { "dummy receipt" },
				new List<string>() { GLOBAL_NONCONSUMABLE1 }, new List<string>() { "1" }
			});
		}
		
		private void allItems()
		{
			// Reads both lists without the IsAvailable check, so the output reflects whatever the
			// biller currently holds.
			List<Item> items0 = Settings.GetBilling().GetConsumables();
			List<Item> items1 = Settings.GetBilling().GetNonConsumables();

			foreach (Item item in items0)
			{
				Debug.Log("CalbeVio allItems consumable: " +
						  item.Identifier + "/" +
				          item.Type + "/" +
						  item.Title + "/" +
						  item.Description + "/" +
						  item.Price);
			}
			foreach (Item item in items1)
			{
				Debug.Log("CalbeVio allItems nonConsumable: " +
						  item.Identifier + "/" +
						  item.Type + "/" +
						  item.Title + "/" +
						  item.Description + "/" +
						  item.Price);
			}
		}
		
		private void OnGUI()
		{
			// OnGUI can run several times per frame, and GUI.Button returns true only on the pass
			// that handles the click. The buttons are 30 px tall on a 40 px pitch, and the last
			// one sits lower at y 400.
			if (GUI.Button(new Rect(10, 0, 200, 30), "Buy consumable"))
			{
				buy(GLOBAL_CONSUMABLE1);
			}
			
			if (GUI.Button(new Rect(10, 40, 200, 30), "Buy non-consumable"))
			{
				buy(GLOBAL_NONCONSUMABLE1);
			}
			
			if (GUI.Button(new Rect(10, 80, 200, 30), "Restore"))
			{
				restore();
			}
			
			if (GUI.Button(new Rect(10, 120, 200, 30), "Inject consumable"))
			{
				injectConsumable();
			}
			
			if (GUI.Button(new Rect(10, 160, 200, 30), "Inject non-consumable"))
			{
				injectNonConsumable();
			}
			
			if (GUI.Button(new Rect(10, 200, 200, 30), "Invoke pending"))
			{
				invokePending();
			}
			
			if (GUI.Button(new Rect(10, 240, 200, 30), "Invert verify"))
			{
				invertNoVerifyResult();
			}
			
			if (GUI.Button(new Rect(10, 280, 200, 30), "Invert sandbox"))
			{
				invertSandbox();
			}
			
			if (GUI.Button(new Rect(10, 320, 200, 30), "All items"))
			{
				allItems();
			}
			
			if (GUI.Button(new Rect(10, 400, 200, 30), "Network scene"))
			{
				// Switches to the network test scene by name, and that scene must be in the build
				// settings.
				Application.LoadLevel("NetworkTest");
			}
		}
	}
}
