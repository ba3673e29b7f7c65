/*
 * Builds banner settings in Start from Helper.GetBannerSettings, passing the network settings, and
 * sets the Amazon Ads logging and testing flags on the result. Start also registers
 * Application.Quit on the back key if no delegate is registered. OnGUI buttons show a banner of a
 * chosen type or the next available one; each follows a fetch, log, show-if-non-null path. A
 * further button loads the SurveyTest scene. Opened and Closed only log when debugging is on.
 */
using UnityEngine;
using CalbeVio.Singleton;
using CalbeVio.Logging;
using CalbeVio.SpitAndRun;

namespace CalbeVio.Tests
{
    public class BannerTester : MonoBehaviour
    {
        Ads.Banner.BannerSettings Settings;

        void Start()
        {
            if (Logging.Logging.IsDebugging)
            {
                Logging.Logging.Log(this, "Start");
            }
            
            Settings = Helper.GetBannerSettings(Helper.GetNetworkSettings());
            // The Amazon Ads flags are set on the object returned by GetBannerSettings, after it
            // is built and before any banner button can be pressed.
            Settings.AmazonAdsSettings.Logging = true;
            Settings.AmazonAdsSettings.Testing = true;
            
            // BackKey
            Infrastructure.BackKeyHandler backKeyHandler = Singleton<Infrastructure.BackKeyHandler>.Instance;
            // Quit is pushed only when the handler has no delegates, matching the other testers,
            // so only one quit delegate is registered.
            if (backKeyHandler.GetDelegateCount() == 0)
            {
                backKeyHandler.PushDelegate(() =>
                {
                    Application.Quit();
                });
            }
        }

        void Opened()
        {
            if (Logging.Logging.IsDebugging)
            {
                Logging.Logging.Log(this, "Opened!!!");   
            }
        }

        void Closed()
        {
            if (Logging.Logging.IsDebugging)
            {
                Logging.Logging.Log(this, "Closed!!!");   
            }
        }

        void playBanner(Ads.Banner.BannerTypes bannerType)
        {
            if (Logging.Logging.IsDebugging)
            {
                Logging.Logging.Log(this, "playBanner");
            }

            // GetBanner is called once and null-checked before HasBanner. An unconfigured type
            // therefore logs HasBanner as false and shows nothing, instead of throwing.
            Ads.Banner.IBannerSingleton banner = Settings.GetBanner(bannerType);
            bool _hasBanner = banner != null && banner.HasBanner();
            if (Logging.Logging.IsDebugging)
            {
                Logging.Logging.Log(this, "playBanner result: HasBanner: " + _hasBanner + "/" + (banner != null ? banner.ToString() : "null"));
            }
            // ShowBanner runs whenever the banner is non-null, even if HasBanner was false,
            // because the earlier check only feeds the log.
            bool shown = banner != null && banner.ShowBanner();
            if (banner != null && Logging.Logging.IsDebugging)
            {
                Logging.Logging.Log(this, "playBanner result: " + shown);
            }
        }

        void playNextBanner()
        {
            if (Logging.Logging.IsDebugging)
            {
                Logging.Logging.Log(this, "playNextBanner");
            }
            
            // The banner settings choose the next available banner. Null skips ShowBanner and the
            // result log.
            Ads.Banner.IBannerSingleton banner = Settings.GetNextAvailableBanner();
            if (Logging.Logging.IsDebugging)
            {
                Logging.Logging.Log(this, "playNextBanner result: " + (banner != null ? banner.ToString() : "null"));
            }
            bool shown = banner != null && banner.ShowBanner();
            if (banner != null && Logging.Logging.IsDebugging)
            {
                Logging.Logging.Log(this, "playNextBanner result: " + shown);
            }
        }
        
        void OnGUI()
        {
            // Buttons are stacked in a single column at x=10, each 50 pixels tall and 60 pixels
            // apart, starting at y=10.
            if (GUI.Button(new Rect(10, 10, 200, 50), "AdMob Banner"))
            {
                playBanner(Ads.Banner.BannerTypes.AdMob);
            }

            if (GUI.Button(new Rect(10, 70, 200, 50), "Amazon Banner"))
            {
                playBanner(Ads.Banner.BannerTypes.AmazonAds);
            }
            
            if (GUI.Button(new Rect(10, 130, 200, 50), "iAd Banner"))
            {
                playBanner(Ads.Banner.BannerTypes.IAd);
            }

            if (GUI.Button(new Rect(10, 190, 200, 50), "Next Banner"))
            {
                playNextBanner();
            }


            
            // Starting at y=390 leaves a gap below Next Banner, which spans y=190–240.
            if (GUI.Button(new Rect(10, 390, 200, 50), "Survey scene"))
            {
                Application.LoadLevel("SurveyTest");
            }
        }
    }
}
