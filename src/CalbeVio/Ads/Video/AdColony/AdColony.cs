using CalbeVio.Logging;
using CalbeVio.Singleton;

namespace CalbeVio.Ads.Video.AdColony
{
    /// <summary>
    /// AdColony video provider. Availability only comes from the SDK's availability-change
    /// callback.
    /// </summary>
    public class AdColony : VideoBase
    {
        void Connect()
        {
            global::AdColony.Configure
            (   
                Settings.AdColonySettings.GetAppVersion (),
                Settings.AdColonySettings.GetAppId (),
                Settings.AdColonySettings.GetZoneId() 
            );
        }

        protected override void InitOnStart ()
        {
            if(Logging.Logging.IsDebugging)
                Logging.Logging.Info(this, "InitOnStart");

            if (!IsSupportedPlatform ())
                return;

            // Configure runs before the listeners are added, so events raised during configuration
            // are not seen.
            Connect ();

            // Add video event listeners
            global::AdColony.OnVideoFinished += OnVideoFinished;
            global::AdColony.OnVideoStarted += OnVideoStarted;

            // Add ad available change listener
            global::AdColony.OnAdAvailabilityChange += OnAdAvailabilityChange;
        }

        protected override void InitOnAwake ()
        {
            if(Logging.Logging.IsDebugging)
                Logging.Logging.Info(this, "InitOnAwake");
        }

        protected override bool ShowVideoInternal ()
        {
            if(Logging.Logging.IsDebugging)
                Logging.Logging.Log(this, "ShowVideoInternal: " + Available + "/" + global::AdColony.IsVideoAvailable());

            if(IsSupportedPlatform () && Available)
            {
                //the open setting can only be determined in the callback - otherwise the app will freeze :-/
                global::AdColony.ShowVideoAd(Settings.AdColonySettings.GetZoneId());
                // Returns true once the show is requested. Open is only set later, in
                // OnVideoStarted.
                return true;
            }

            return false;
        }

        protected override bool IsSupportedPlatform ()
        {
            return Singleton<AdColonySingleton>.Instance.IsSupportedPlatformOrEditor ();
        }

        // Callback handler for video events
        void OnVideoStarted()
        {
            if(Logging.Logging.IsDebugging)
                Logging.Logging.Log(this, "OnVideoStarted");

            Settings.InvokeVideoOpened ();
            Open = true;
        }

        // Callback handler for video events
        void OnVideoFinished(bool ad_shown)
        {
            if(Logging.Logging.IsDebugging)
                Logging.Logging.Log(this, "OnVideoFinished: " + ad_shown);

            // The reward is given only when an ad was shown.
            if (ad_shown && Settings.OnVideoRewarded != null)
                Settings.OnVideoRewarded ();

            Settings.InvokeVideoClosed ();

            Open = false;
        }

        // Callback handler for ad availability change
        void OnAdAvailabilityChange(bool available, string zone)
        {
            if(Logging.Logging.IsDebugging)
                Logging.Logging.Log(this, "OnAdAvailabilityChange / " + available + "/" + zone);

            //set availability only for the zone we know of
            if (Settings.AdColonySettings.GetZoneId ().Equals (zone))
                Available = available;
        }


        //we need to set Open to false on app resume
        void OnApplicationPause(bool pauseStatus) {
            if (Logging.Logging.IsDebugging)
                Logging.Logging.Info(this, "OnApplicationPause: " + pauseStatus);

            // On resume a video still marked open is reported closed, so the game gets its close
            // callback even if the SDK never sent one.
            if (!pauseStatus) {
                if (Open) {
                    //somehow the adcolony plugin messes up
                    Settings.InvokeVideoClosed();
                }

                Open = false;
            }
        }

    }
}
