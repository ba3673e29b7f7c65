using CalbeVio.Logging;
using CalbeVio.Singleton;
using ChartboostSDK;
using UnityEngine;

namespace CalbeVio.Ads.Video.Chartboost
{
    /// <summary>
    /// Chartboost rewarded video provider. Available tracks the cache state, and a network failure
    /// defers the reload until the app resumes.
    /// </summary>
    public class Chartboost : VideoBase
    {
        private static int DELAY_FOR_CACHE_IN_SECONDS = 2;

        private bool RetryVideoLoad;
        private CBLocation Location = CBLocation.Default;

        protected override void InitOnStart ()
        {
            if(Logging.Logging.IsDebugging)
                Logging.Logging.Info(this, "InitOnStart");

            if (!IsSupportedPlatform ())
                return;

            // The SDK component is added only when none exists in the scene, so a Chartboost
            // object already in the scene keeps its own configuration.
            if (FindObjectOfType (typeof(ChartboostSDK.Chartboost)) == null)
            {
                if(Logging.Logging.IsDebugging)
                    Logging.Logging.Info(this, "InitOnStart -- instantiate plugin");
                    
                // The same app id and secret are used for both iOS and Android.
                CBSettings.Instance.SetIOSAppId(Settings.ChartboostSettings.GetAppId());
                CBSettings.Instance.SetAndroidAppId(Settings.ChartboostSettings.GetAppId());
                CBSettings.Instance.SetIOSAppSecret(Settings.ChartboostSettings.GetSecret());
                CBSettings.Instance.SetAndroidAppSecret(Settings.ChartboostSettings.GetSecret());
                CBSettings.Instance.SetAndroidPlatformIndex(0);
                gameObject.AddComponent<ChartboostSDK.Chartboost>();
            }
            else
            {
                if(Logging.Logging.IsDebugging)
                    Logging.Logging.Info(this, "InitOnStart -- do not instantiate plugin, as it is already attached");
            }

            // Add video listeners
            ChartboostSDK.Chartboost.didCacheRewardedVideo += DidCacheRewardedVideo;
            ChartboostSDK.Chartboost.didDisplayRewardedVideo += DidDisplayRewardedVideo;
            ChartboostSDK.Chartboost.didFailToLoadRewardedVideo += DidFailToLoadRewardedVideo;
            ChartboostSDK.Chartboost.didCompleteRewardedVideo += DidCompleteRewardedVideo;
            ChartboostSDK.Chartboost.didDismissRewardedVideo += DidDismissRewardedVideo;
            ChartboostSDK.Chartboost.didCloseRewardedVideo += DidCloseRewardedVideo;

            // Caching is delayed by DELAY_FOR_CACHE_IN_SECONDS (2 s) after start.
            StartCoroutine(CacheVideoDelayed());
        }

        protected override void InitOnAwake ()
        {
            if(Logging.Logging.IsDebugging)
                Logging.Logging.Info(this, "InitOnAwake");
        }

        protected override bool ShowVideoInternal ()
        {
            if(Logging.Logging.IsDebugging)
                Logging.Logging.Log(this, "ShowVideoInternal: " + Available + "/" + ChartboostSDK.Chartboost.hasRewardedVideo(Location));

            // Both the tracked flag and the SDK must agree that a video is ready before it is
            // shown.
            if(IsSupportedPlatform () && Available && ChartboostSDK.Chartboost.hasRewardedVideo(Location))
            {
                // Cleared before showing, so the shown video is not offered again and the close
                // callbacks cache a new one.
                Available = false;
                //the open setting can only be determined in the callback - otherwise the app will freeze :-/
                ChartboostSDK.Chartboost.showRewardedVideo(Location);
                return true;
            }

            return false;
        }

        protected override bool IsSupportedPlatform ()
        {
            return Singleton<ChartboostSingleton>.Instance.IsSupportedPlatformOrEditor ();
        }

        //pre-cache the next video
        System.Collections.IEnumerator CacheVideoDelayed()
        {
            //wait a few seconds ... due to Unity Singleton init order comment, if otherwise we have a bug in the singleton
            yield return new WaitForSeconds (DELAY_FOR_CACHE_IN_SECONDS);
            CacheVideo ();
        }

        private void CacheVideo()
        {
            if (Available)
            {
                //there is already a video available
                if(Logging.Logging.IsDebugging)
                    Logging.Logging.Log(this, "CacheVideo -- not as available");

                return;
            }

            // The SDK may already hold a video without a cache callback having arrived, so it is
            // asked directly before a new cache request is made.
            Available = ChartboostSDK.Chartboost.hasRewardedVideo(Location);
            if (Available)
            {
                //there is one available, but has not been recognized yet
                if (Logging.Logging.IsDebugging)
                    Logging.Logging.Log(this, "CacheVideo -- not as has and now available");

                return;
            }

            //cache it
            if(Logging.Logging.IsDebugging)
                Logging.Logging.Log(this, "CacheVideo -- as not available");
            
            ChartboostSDK.Chartboost.cacheRewardedVideo(Location);
        }

        //Called after a rewarded video has been dismissed.
        void DidDismissRewardedVideo(CBLocation location)
        {
            if(Logging.Logging.IsDebugging)
                Logging.Logging.Log(this, "DidDismissRewardedVideo: " + location);

            // Dismiss and close can both arrive. Open is cleared after the first one, so the game
            // gets only one close callback.
            if (Open)
            {
                Settings.InvokeVideoClosed();
            }

            // We should re-cache the video at this point.
            CacheVideo();

            Open = false;
        }

        //Called after a rewarded video has been closed.
        void DidCloseRewardedVideo(CBLocation location)
        {
            if(Logging.Logging.IsDebugging)
                Logging.Logging.Log(this, "DidCloseRewardedVideo: " + location);

            if (Open)
            {
                Settings.InvokeVideoClosed();
            }

            // We should re-cache the video at this point.
            CacheVideo();

            Open = false;
        }

        //Called after a rewarded video has been successfully loaded and cached.
        void DidCacheRewardedVideo(CBLocation location)
        {
            if(Logging.Logging.IsDebugging)
                Logging.Logging.Log(this, "DidCacheRewardedVideo: " + location);

            Available = true;
        }

        //Called after a rewarded video has been displayed onscreen.
        void DidDisplayRewardedVideo(CBLocation location)
        {
            if(Logging.Logging.IsDebugging)
                Logging.Logging.Log(this, "DidDisplayRewardedVideo: " + location);

            Open = true;
            Settings.InvokeVideoOpened ();
        }

        //Called after a rewarded video has attempted to load but has failed at the ad network.
        void DidFailToLoadRewardedVideo(CBLocation location, CBImpressionError error)
        {
            if(Logging.Logging.IsDebugging)
                Logging.Logging.Log(this, "DidFailToLoadRewardedVideo: " + location + "/" + error);

            Available = false;

            // Only connectivity errors schedule a retry. Other errors leave Available false until
            // something else calls CacheVideo.
            if(error == CBImpressionError.InternetUnavailable || error == CBImpressionError.NetworkFailure)
            {
                //later on we will receive a pause event (mobile only) and retry video availibility
                RetryVideoLoad = true;
            }
        }

        //Called after a rewarded video has been viewed completely and user is eligible for reward.
        void DidCompleteRewardedVideo(CBLocation location, int amount)
        {
            if(Logging.Logging.IsDebugging)
                Logging.Logging.Log(this, "DidCompleteRewardedVideo: " + location + "/" + amount);

            // A reward is given on completion, separately from the close callback.
            if (Settings.OnVideoRewarded != null)
                Settings.OnVideoRewarded ();
        }

        void OnApplicationPause(bool pauseStatus) {
            if (Logging.Logging.IsDebugging)
                Logging.Logging.Info(this, "OnApplicationPause: " + pauseStatus);

            //on resume we will recache immediately
            if (IsSupportedPlatform () && !pauseStatus && RetryVideoLoad) {
                RetryVideoLoad = false;
                StartCoroutine(CacheVideoDelayed ());
            }
        }

    }
}
