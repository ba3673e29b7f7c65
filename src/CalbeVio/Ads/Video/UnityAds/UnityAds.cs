using CalbeVio.Logging;
using CalbeVio.Singleton;
using UnityEngine;
using UnityEngine.Advertisements;

namespace CalbeVio.Ads.Video.UnityAds
{
    /// <summary>
    /// Unity Ads provider. isReady lags behind initialization, so availability is polled on a
    /// timer.
    /// </summary>
    public class UnityAds : VideoBase
    {
        private bool RetryingAvailability;
        private int AvailabilityTries;

        void DetermineAvailabilityDelayed()
        {
            //theoretically the Advertisement.isReady number should be immediate, however the UnityAds API
            //clearly has a delay / calcultion process, so we will just re-try to get the info.
            if(AvailabilityTries++ <= Settings.UnityAdsSettings.MaxAvailabilityTries)
                Invoke("DetermineAvailability", Settings.UnityAdsSettings.AvailabilityTryIntervalInSeconds);
            else
                RetryingAvailability = false;
        }

        protected override void InitOnStart ()
        {
            if(Logging.Logging.IsDebugging)
                Logging.Logging.Info(this, "InitOnStart");

            AvailabilityTries = 0;

            if (!IsSupportedPlatform ())
                return;
 
             
                if (!Advertisement.isSupported)
                    return;
                
                Advertisement.allowPrecache = true;
                // Test mode applies only when it is configured and the build is a debug build.
                Advertisement.Initialize(Settings.UnityAdsSettings.GetGameId(), Settings.UnityAdsSettings.TestMode && Debug.isDebugBuild);

                //we will determine the availability once - add later on ...
                DetermineAvailabilityDelayed ();
            
        }

        protected override void InitOnAwake ()
         {
            if(Logging.Logging.IsDebugging)
                Logging.Logging.Info(this, "InitOnAwake");
        }

        protected override bool ShowVideoInternal ()
        {
            if(Logging.Logging.IsDebugging)
                Logging.Logging.Log(this, "ShowVideoInternal: " + Available + "/" + Advertisement.isReady());

            if(IsSupportedPlatform () && Available)
            {
                var options = new ShowOptions();
                options.pause = true;
                //the open setting can only be determined in the callback - otherwise the app will freeze :-/
                //  if we do not set pause = true
                // Add listeners
                options.resultCallback = (ShowResult showResult) => {
                    if(showResult == ShowResult.Finished)
                    {
                        if (Settings.OnVideoRewarded != null)
                            Settings.OnVideoRewarded ();
                    }
                    else
                    {
                        if (Logging.Logging.IsDebugging)
                            Logging.Logging.Log (this, "ShowVideoInternal result: " + showResult);
                    }

                    Open = false;
                    Settings.InvokeVideoClosed();
                    // After each show, availability is read again. If no ad is ready, a polling
                    // round starts.
                    Available = Advertisement.isReady();

                    if (Logging.Logging.IsDebugging)
                        Logging.Logging.Log(this, "ShowVideoInternal available now: " + Available);

                    if (!Available) {
                        RetryAvailability();
                    }
                };

                //please mind, at least in the editor - adcolony calls the Open action (below) too often ... this somehow blocks the Unity render thread,
                //  which then results into a permanent video show ...
                Advertisement.Show(null, options);

                //somehow Open/isShowing seems not to be set correctly when 'pause = true' ...
                Open = Advertisement.isShowing;
                Settings.InvokeVideoOpened();

                return true;
            }

            return false;
        }

        protected override bool IsSupportedPlatform ()
        {
            return Advertisement.isSupported;
        }

        /// <summary>
        /// Only one polling round runs at a time. A new round resets the try count.
        /// </summary>
        private void RetryAvailability ()
        {
            if (RetryingAvailability)
                return;

            RetryingAvailability = true;

            AvailabilityTries = 0;
            DetermineAvailabilityDelayed();
        }

        /// <summary>
        /// A false answer also starts a polling round, so asking repeatedly can later turn the
        /// answer to true.
        /// </summary>
        public override bool HasVideo ()
        {
            bool has = Available;

            //we will retry to 'find' availability, as unity ads mixes things up when it does not have videos to load or similar
            if (!has)
                RetryAvailability();

            return has;
        }

        void DetermineAvailability ()
        {
            var isInitialized = Advertisement.isInitialized;
            var isReady = Advertisement.isReady();
            var supported = Advertisement.isSupported;

            if (Logging.Logging.IsDebugging)
                Logging.Logging.Log(this, "DetermineAvailability supported: " + supported + " initialized: " + isInitialized + " available: " + isReady);

            // Unsupported ends polling; RetryingAvailability is cleared so a later
            // RetryAvailability polls again.
            if (!supported) {
                //on mobile not supported means e.g. when there is no internet or whatsoever
                //panic, video is not available
                Open = false;
                Available = false;
                RetryingAvailability = false;
            } else if (!isInitialized) {
                //not not supported, but also not available, -- again wait
                Available = false;
                Open = false;
                DetermineAvailabilityDelayed ();
            } else {
                //its supported and initialized, so now for the state - unknown for specifiers, so determine retry
                Available = isReady;

                if (!isReady) {
                    //probably the same issue
                    DetermineAvailabilityDelayed();
                } else {
                    RetryingAvailability = false;
                }
            }
        } 
       
    }
}
