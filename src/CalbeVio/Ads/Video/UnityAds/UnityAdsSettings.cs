/*
 * Holds the Unity Ads game ids per store and the availability polling limits, and returns the game
 * id for the current BuildTarget.
 */
using CalbeVio.Target;

namespace CalbeVio.Ads.Video.UnityAds
{
    public class UnityAdsSettings
    {
        protected string GameIdGooglePlay;
        protected string GameIdAmazon;
        protected string GameIdIOS;
    
        /// <summary>
        /// With the defaults, UnityAds polls readiness every 2 seconds while its post-incremented
        /// try counter compared with &lt;= stays at or below 10, which allows up to 11 checks.
        /// </summary>
        public UnityAdsSettings(string gameIdGooglePlay, string gameIdAmazon, string gameIdIOS, int availabilityTryIntervalInSeconds = 2, int maxAvailabilityTries = 10, bool testMode = false)
        {
            GameIdGooglePlay = gameIdGooglePlay;
            GameIdAmazon = gameIdAmazon;
            GameIdIOS = gameIdIOS;

            AvailabilityTryIntervalInSeconds = availabilityTryIntervalInSeconds;
            MaxAvailabilityTries = maxAvailabilityTries;
            TestMode = testMode;
        }

        public int AvailabilityTryIntervalInSeconds { get; protected set; }

        public int MaxAvailabilityTries { get; protected set; }

        /// <summary>
        /// Used only together with Debug.isDebugBuild when Unity Ads is initialized.
        /// </summary>
        public bool TestMode { get; protected set; }

        public string GetGameId ()
        {
            if(BuildTarget.IsAndroidGooglePlay())
                return GameIdGooglePlay;
            if (BuildTarget.IsAndroidAmazon())
                return GameIdAmazon;
            // Unlike AdColonySettings, an unmatched target falls back to the Google Play id
            // instead of an empty string.
            if (BuildTarget.IsIOS())
                return GameIdIOS;

            //on UnityEditor, we will use the Android Google Play id
            return GameIdGooglePlay;
        }
    }
}
