/*
 * Holds the AdColony app ids and zone ids for Google Play, Amazon and iOS, plus an app version,
 * and returns the pair that matches the current BuildTarget. The AdColony video class configures
 * the plugin with the version, app id and zone id, shows ads for the zone id, and accepts
 * availability changes only for that zone.
 */
using System;
using CalbeVio.Target;

namespace CalbeVio.Ads.Video.AdColony
{
    public class AdColonySettings
    {
        protected string AppIdAndroidGooglePlay;
        protected string ZoneIdAndroidGooglePlay;

        protected string AppIdAndroidAmazon;
        protected string ZoneIdAndroidAmazon;

        protected string AppIdIOS;
        protected string ZoneIdIOS;

        protected string AppVersion;

        public AdColonySettings(string appIdAndroidGooglePlay, string zoneIdAndroidGooglePlay, string appIdAndroidAmazon, string zoneIdAndroidAmazon, string appIdIOS, string zoneIdIOS, string appVersion)
        {
            AppIdIOS = appIdIOS;
            AppIdAndroidGooglePlay = appIdAndroidGooglePlay;
            AppIdAndroidAmazon = appIdAndroidAmazon;

            ZoneIdIOS = zoneIdIOS;
            ZoneIdAndroidGooglePlay = zoneIdAndroidGooglePlay;
            ZoneIdAndroidAmazon = zoneIdAndroidAmazon;

            AppVersion = appVersion;
        }

        public string GetAppId ()
        {
            // Checks run in the order Google Play, Amazon, iOS, and the first match wins; any
            // other target gets String.Empty.
            if(BuildTarget.IsAndroidGooglePlay())
                return AppIdAndroidGooglePlay;
            if (BuildTarget.IsAndroidAmazon())
                return AppIdAndroidAmazon;
            if (BuildTarget.IsIOS())
                return AppIdIOS;

            return String.Empty;
        }

        public string GetZoneId ()
        {
            // Uses the same target order as GetAppId, so the app id and zone id always come from
            // the same store.
            if(BuildTarget.IsAndroidGooglePlay())
                return ZoneIdAndroidGooglePlay;
            if (BuildTarget.IsAndroidAmazon())
                return ZoneIdAndroidAmazon;
            if (BuildTarget.IsIOS())
                return ZoneIdIOS;

            return string.Empty;
        }

        public string GetAppVersion ()
        {
            return AppVersion;
        }
    }
}
