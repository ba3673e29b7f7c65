/*
 * Amazon interstitial component built on the static AmazonAds SDK API. At start it makes sure a
 * persistent listener object exists, initializes the SDK from AmazonAdsSettings and requests an
 * interstitial. Load and dismiss results arrive through static AmazonAdListener events, which are
 * subscribed while the component is enabled, and these drive FullscreenAvailable. Showing fires
 * the opened event at once and starts a coroutine that may fire the closed event itself after a
 * short delay. A dismiss event also fires closed and queues the next request. Settings must be
 * registered before Start.
 */
using System.Collections;
using CalbeVio.Singleton;
using UnityEngine;

namespace CalbeVio.Ads.Interstitial.AmazonAds {
    using Logging = CalbeVio.Logging.Logging;

    public class AmazonAds : InterstitialBase {
        private const string MANAGER_NAME_ANDROID = "AmazonAdsManager";

        private const int DELAY_FIRE_CLOSE_IN_SECONDS = 2; // in seconds

        protected override void InitOnStart() {
            if (Logging.IsDebugging) {
                Logging.Info(this, "InitOnStart");
            }

            if (IsSupportedPlatform()) {
                // Looking up the GameObject by name keeps a single listener object even when this
                // component starts more than once, and DontDestroyOnLoad keeps it alive across
                // scene loads.
                if (GameObject.Find(MANAGER_NAME_ANDROID) == null) {
                    // Android's listener class is not yet attached to a game object
                    if (Logging.IsDebugging) {
                        Logging.Info(this, "InitOnStart -- create AmazonAdsManager");
                    }
                    // need to attach the AdCalbback listener to a game object:
                    GameObject amazonAdsManagerAndroid = new GameObject(MANAGER_NAME_ANDROID);
                    amazonAdsManagerAndroid.AddComponent("AmazonAdListener"); // android specific one!
                    DontDestroyOnLoad(amazonAdsManagerAndroid);
                } else {
                    // already existing
                    if (Logging.IsDebugging) {
                        Logging.Info(this, "InitOnStart -- do not create AmazonAdsManager, as it is already attached");
                    }
                }

                // Now initialize Amazon ads
                global::AmazonAds.init(Settings.AmazonAdsSettings.GetAppKey(), Settings.AmazonAdsSettings.Logging,
                         Settings.AmazonAdsSettings.Testing && Logging.IsDebugging, false);

                // The first load request follows SDK init. Test mode was enabled only when
                // AmazonAdsSettings.Testing is set and debugging is on.
                CacheInterstitial();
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
                Logging.Log(this, "ShowInterstitialInternal: " + FullscreenAvailable);
            }

            if (IsSupportedPlatform() && FullscreenAvailable) {
                // The flag is cleared before showing so repeated calls cannot show the same ad,
                // and opened is reported right away rather than from an SDK event.
                FullscreenAvailable = false;
                // show it, if it is cached
                global::AmazonAds.showInterstitialAd();
                Settings.InvokeInterstitialOpened();
                // The coroutine runs on this component, so deactivating its GameObject or
                // destroying it stops the pending close check.
                StartCoroutine(FireCloseAfterSomeTime());
                return true;
            }
            return false;
        }

        private IEnumerator FireCloseAfterSomeTime() {
            // Real time is sampled because WaitForSeconds follows scaled time and app pauses, so
            // the real gap shows whether the wait ran uninterrupted.
            var lastTime = Time.realtimeSinceStartup;
            var showingBefore = global::AmazonAds.isShowing();

            yield return new WaitForSeconds(DELAY_FIRE_CLOSE_IN_SECONDS); // wait x seconds and fire event manually
            
            var newTime = Time.realtimeSinceStartup;

            // Closed fires only if the SDK reports not showing both before and after the wait, and
            // no more than 4 real seconds passed. For example, a 2.1 s gap fires it, but a 30 s
            // gap after a pause does not.
            if (!global::AmazonAds.isShowing() && !showingBefore
                && (newTime - lastTime) <= DELAY_FIRE_CLOSE_IN_SECONDS * 2) {
                // the time in between is twice the time or lower
                // do not call it, if the ad is showing, if we checked it just after showing was initiated, 
                // or if the gap in between is too long (e.g. the user could have paused the app)
                Settings.InvokeInterstitialClosed();
            }
        }

        protected override bool IsSupportedPlatform() {
            return Singleton<AmazonAdsSingleton>.Instance.IsSupportedPlatformOrEditor();
        }

        private void CacheInterstitial() {
            if (Logging.IsDebugging) {
                Logging.Log(this, "CacheInterstitial");
            }

            // Skipped while an ad is already loaded, so repeated resumes do not stack requests.
            if (FullscreenAvailable) {
                if (Logging.IsDebugging) {
                    Logging.Log(this, "CacheInterstitial -- not as available");
                }
                return; // dont cache if they are still available
            }

            global::AmazonAds.loadInterstitialAd(20000);
        }

        #region EventHandling

        private void OnEnable() {
            // AmazonAdListener events are static, so OnDisable removes these handlers to stop a
            // disabled component from still receiving them.
            AmazonAdListener.InterstitialAdLoaded += InterstitialAdLoaded;
            AmazonAdListener.InterstitialAdDismissed += InterstitialAdDismissed;
            AmazonAdListener.InterstitialFailedToLoadAd += InterstitialFailedToLoadAd;
            AmazonAdListener.InterstitialAdExpanded += InterstitialAdExpanded;
            AmazonAdListener.InterstitialAdCollapsed += InterstitialAdCollapsed;
            AmazonAdListener.InterstitialAdResized += InterstitialAdResized;
        }

        private void OnDisable() {
            AmazonAdListener.InterstitialAdLoaded -= InterstitialAdLoaded;
            AmazonAdListener.InterstitialAdDismissed -= InterstitialAdDismissed;
            AmazonAdListener.InterstitialFailedToLoadAd -= InterstitialFailedToLoadAd;
            AmazonAdListener.InterstitialAdExpanded -= InterstitialAdExpanded;
            AmazonAdListener.InterstitialAdCollapsed -= InterstitialAdCollapsed;
            AmazonAdListener.InterstitialAdResized -= InterstitialAdResized;
        }

        /**
         * This callback is for the preloaded interstitial ad
         **/

        public void InterstitialAdLoaded(string message) {
            FullscreenAvailable = true;
            if (Logging.IsDebugging) {
                Logging.Log(this, "InterstitialAdLoaded: " + message);
            }
        }

        /// <summary>
        /// Dismissal is the only handler that requests a new ad; after a failed load, the next
        /// request waits for the app to resume.
        /// </summary>
        public void InterstitialAdDismissed(string message) {
            if (Logging.IsDebugging) {
                Logging.Log(this, "InterstitialAdDismissed: " + message);
            }
            Settings.InvokeInterstitialClosed();
            FullscreenAvailable = false;
            CacheInterstitial();
        }

        public void InterstitialFailedToLoadAd(string message) {
            // There is no retry here. The next request comes from a dismissal or from
            // OnApplicationPause on resume.
            FullscreenAvailable = false;
            if (Logging.IsDebugging) {
                Logging.Log(this, "InterstitialFailedToLoadAd: " + message);
            }
        }

        public void InterstitialAdExpanded(string message) {
            if (Logging.IsDebugging) {
                Logging.Log(this, "InterstitialAdExpanded: " + message);
            }
        }

        public void InterstitialAdCollapsed(string message) {
            if (Logging.IsDebugging) {
                Logging.Log(this, "InterstitialAdCollapsed: " + message);
            }
        }

        public void InterstitialAdResized(string message) {
            if (Logging.IsDebugging) {
                Logging.Log(this, "InterstitialAdResized: " + message);
            }
        }

        #endregion EventHandling

        private void OnApplicationPause(bool pauseStatus) {
            if (Logging.IsDebugging) {
                Logging.Info(this, "OnApplicationPause: " + pauseStatus);
            }

            // On resume an ad is requested unless one is already loaded.
            if (IsSupportedPlatform() && !pauseStatus) {
                // application just gained focus
                CacheInterstitial();
            }
        }
    }
}
