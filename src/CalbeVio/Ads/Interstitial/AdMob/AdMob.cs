/*
 * AdMob interstitial component that requests an interstitial at start on a supported platform,
 * marks it available when the SDK's loaded event arrives, and shows it on demand. CacheFullscreen
 * builds each InterstitialAd with its four event handlers attached. FreeFullscreen tears it down
 * before it is replaced or when the component is disabled. Closing an ad or resuming the app
 * requests the next one, and the opened and closed events are relayed to Settings. Settings must
 * be registered before Start, because CacheFullscreen reads the ad unit from it.
 */
using CalbeVio.Singleton;
using GoogleMobileAds.Api;
using UnityEngine;

namespace CalbeVio.Ads.Interstitial.AdMob {
    using Logging = CalbeVio.Logging.Logging;

    public class AdMob : InterstitialBase {
        private InterstitialAd Interstitial;

        protected override void InitOnStart() {
            if (Logging.IsDebugging) {
                Logging.Info(this, "InitOnStart");
            }

            if (IsSupportedPlatform()) {
                CacheFullscreen();
            }
        }

        protected override void InitOnAwake() {
            if (Logging.IsDebugging) {
                Logging.Info(this, "InitOnAwake");
            }
        }

        protected override bool ShowMoreGamesInternal() {

            return false;
        }

        protected override bool ShowFullscreenInternal() {
            if (Logging.IsDebugging) {
                Logging.Log(this, "ShowFullscreenInternal: " + FullscreenAvailable +
                                "/" + (Interstitial != null && Interstitial.IsLoaded()));
            }

            if (IsSupportedPlatform()) {
                // Both the loaded flag and the SDK's own IsLoaded must agree. The flag is cleared
                // before Show so a second call cannot show the same ad again.
                if (FullscreenAvailable && Interstitial != null && Interstitial.IsLoaded()) {
                    FullscreenAvailable = false;
                    // show it, if it is cached
                    Interstitial.Show();
                    return true;
                }
            }
            return false;
        }

        protected override bool IsSupportedPlatform() {
            return Singleton<AdMobSingleton>.Instance.IsSupportedPlatformOrEditor();
        }

        private void FreeFullscreen() {
            if (Interstitial != null) {
                if (Logging.IsDebugging) {
                    Logging.Log(this, "FreeFullscreen");
                }
                FullscreenAvailable = false;

                // Handlers are detached before Destroy so events from the discarded ad cannot
                // change this component's flags.
                Interstitial.AdFailedToLoad -= AdFailedToLoad;
                Interstitial.AdLoaded -= AdLoaded;
                Interstitial.AdClosed -= AdClosed;
                Interstitial.AdOpened -= AdOpened;

                Interstitial.Destroy();
                Interstitial = null;
            } else if (Logging.IsDebugging) {
                Logging.Log(this, "FreeFullscreen no as not available");
            }
        }

        private void CacheFullscreen() {
            // Reloading is skipped when a loaded ad is ready. Any other leftover ad object, such
            // as one whose load failed, is freed and replaced by a fresh request.
            if (FullscreenAvailable && Interstitial != null) {
                if (Logging.IsDebugging) {
                    Logging.Log(this, "CacheFullscreen - not as already available");
                }
                return;
            }

            if (Interstitial != null || FullscreenAvailable) {
                FreeFullscreen();
            }

            if (Logging.IsDebugging) {
                Logging.Log(this, "CacheFullscreen as not available");
            }
            Interstitial = new InterstitialAd(Settings.AdMobSettings.GetAdUnitInterstitial());
            var request = new AdRequest.Builder().Build();

            Interstitial.AdFailedToLoad += AdFailedToLoad;
            Interstitial.AdLoaded += AdLoaded;
            Interstitial.AdClosed += AdClosed;
            Interstitial.AdOpened += AdOpened;

            Interstitial.LoadAd(request);
        }

        /// <summary>
        /// A failed load leaves FullscreenAvailable false, and the next request comes when the app
        /// resumes, through OnApplicationPause.
        /// </summary>
        private void AdFailedToLoad(object sender, AdFailedToLoadEventArgs args) {
            if (Logging.IsDebugging) {
                Logging.Log(this, "AdFailedToLoad: " + args.Message);
            }
        }

        private void AdLoaded(object sender, System.EventArgs args) {
            if (Logging.IsDebugging) {
                Logging.Log(this, "AdLoaded");
            }
            FullscreenAvailable = true;
        }

        private void AdClosed(object sender, System.EventArgs args) {
            if (Logging.IsDebugging) {
                Logging.Log(this, "AdClosed");
            }

            // Closed is relayed only if the matching opened event was seen, so Settings receives
            // opened and closed in pairs.
            if (FullscreenOpen) {
                Settings.InvokeInterstitialClosed();
            }

            FullscreenAvailable = false;

            // The next ad is requested right after close so one can be ready for the following
            // show.
            CacheFullscreen();

            FullscreenOpen = false;
        }

        private void AdOpened(object sender, System.EventArgs args) {
            Settings.InvokeInterstitialOpened();
            FullscreenOpen = true;
        }

        private void OnDisable() {
            if (Logging.IsDebugging) {
                Logging.Log(this, "OnDisable");
            }
            FreeFullscreen();
        }

        private void OnApplicationPause(bool pauseStatus) {
            if (Logging.IsDebugging) {
                Logging.Info(this, "OnApplicationPause: " + pauseStatus);
            }
            if (IsSupportedPlatform() && !pauseStatus) {
                // application just gained focus
                CacheFullscreen();
            }
        }
    }
}
