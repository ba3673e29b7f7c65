/*
 * A test screen for interstitial and more-games ads. Start creates the settings with Opened and
 * Closed as callbacks, enables logging on two provider sub-settings, turns on testing for one of
 * them, and registers a quit action for the back key. Each OnGUI button either asks for one
 * provider by type, or lets the settings pick the next available interstitial or more-games
 * provider, and then shows the result and logs it.
 */
using UnityEngine;
using CalbeVio.Ads.Interstitial;
using CalbeVio.Infrastructure;
using CalbeVio.Logging;
using CalbeVio.SpitAndRun;
using CalbeVio.UI;

namespace CalbeVio.Tests
{
	public class InterstitialTester : MonoBehaviour
	{
		private InterstitialSettings Settings;
		
		private void Start()
		{
			if (Logging.Logging.IsDebugging)
			{
				Logging.Logging.Log(this, "Start");
			}

			Settings = SpitAndRun.Helper.GetInterstitialSettings(SpitAndRun.Helper.GetNetworkSettings(),
				Opened, Closed);

			// These flags are set on the sub-settings objects after GetInterstitialSettings has
			// returned, not passed in when the settings are created.
			Settings.ChartboostSettings.Logging = true;
			Settings.AmazonAdsSettings.Logging = true;
			Settings.AmazonAdsSettings.Testing = true;

			if (Singleton.Singleton<BackKeyHandler>.Instance.GetDelegateCount() == 0)
			{
				Singleton.Singleton<BackKeyHandler>.Instance.PushDelegate(delegate
				{
					Application.Quit();
				});
			}
		}
		
		private void Opened()
		{
			if (Logging.Logging.IsDebugging)
			{
				Logging.Logging.Log(this, "Opened!!!");
			}
		}
		
		private void Closed()
		{
			if (Logging.Logging.IsDebugging)
			{
				Logging.Logging.Log(this, "Closed!!!");
			}
		}
		
		private void playInterstitial(InterstitialTypes interstitialType)
		{
			if (Logging.Logging.IsDebugging)
			{
				Logging.Logging.Log(this, "playInterstitial");
			}

			// GetFullscreen is called twice with the same type. hasInterstitial comes from the
			// first call and is only used in the log.
			bool hasInterstitial = Settings.GetFullscreen(interstitialType).HasFullscreen();
			IFullscreenInterstitialSingleton fis = Settings.GetFullscreen(interstitialType);
			if (Logging.Logging.IsDebugging)
			{
				Logging.Logging.Log(this, "playInterstitial result: HasInterstitial: " +
				            hasInterstitial + "/" + (fis == null ? "null" : fis.ToString()));
			}
			
			// ShowFullscreen runs whether or not debugging is on; only the log depends on it.
			bool shown = fis != null && fis.ShowFullscreen();
			if (fis != null && Logging.Logging.IsDebugging)
			{
				Logging.Logging.Log(this, "playInterstitial result: " + shown);
			}
		}
		
		private void playNextInterstitial()
		{
			if (Logging.Logging.IsDebugging)
			{
				Logging.Logging.Log(this, "playNextInterstitial");
			}
			
			// The settings object chooses the provider. When it returns null, nothing is shown and
			// only the first result log line is written.
			IFullscreenInterstitialSingleton fis = Settings.GetNextAvailableFullscreen();
			if (Logging.Logging.IsDebugging)
			{
				Logging.Logging.Log(this, "playNextInterstitial result: " + (fis == null ? "null" : fis.ToString()));
			}
			
			// ShowFullscreen runs whether or not debugging is on; only the log depends on it.
			bool shown = fis != null && fis.ShowFullscreen();
			if (fis != null && Logging.Logging.IsDebugging)
			{
				Logging.Logging.Log(this, "playInterstitial result: " + shown);
			}
		}
		
		private void playNextMoreGames()
		{
			if (Logging.Logging.IsDebugging)
			{
				Logging.Logging.Log(this, "playNextMoreGames");
			}
			
			// This works the same way as playNextInterstitial, but goes through the more-games
			// provider and ShowMoreGames.
			IMoreGamesSingleton mgs = Settings.GetNextAvailableMoreGames();
			if (Logging.Logging.IsDebugging)
			{
				Logging.Logging.Log(this, "playNextMoreGames result: " + (mgs == null ? "null" : mgs.ToString()));
			}
			
			// ShowMoreGames runs whether or not debugging is on; only the log depends on it.
			bool shown = mgs != null && mgs.ShowMoreGames();
			if (mgs != null && Logging.Logging.IsDebugging)
			{
				Logging.Logging.Log(this, "playNextMoreGames result: " + shown);
			}
		}

		private void OnGUI()
		{
			// Buttons are 50 px tall on a 60 px pitch, and the scene-switch button is set lower at
			// y 390. The four typed buttons map one-to-one to InterstitialTypes values.
			if (GUI.Button(new Rect(10, 10, 200, 50), "Chartboost Interstitial"))
			{
				playInterstitial(InterstitialTypes.Chartboost);
			}
			
			if (GUI.Button(new Rect(10, 70, 200, 50), "AdMob Interstitial"))
			{
				playInterstitial(InterstitialTypes.AdMob);
			}
			
			if (GUI.Button(new Rect(10, 130, 200, 50), "Amazon Interstitial"))
			{
				playInterstitial(InterstitialTypes.AmazonAds);
			}
			
			if (GUI.Button(new Rect(10, 190, 200, 50), "iAd Interstitial"))
			{
				playInterstitial(InterstitialTypes.IAd);
			}
			
			if (GUI.Button(new Rect(10, 250, 200, 50), "Next Interstitial"))
			{
				playNextInterstitial();
			}
			
			if (GUI.Button(new Rect(10, 310, 200, 50), "Next MoreGames"))
			{
				playNextMoreGames();
			}
			
			if (GUI.Button(new Rect(10, 390, 200, 50), "Survey scene"))
			{
				// Loads the survey test scene by name.
				Application.LoadLevel("SurveyTest");
			}
		}
	}
}
