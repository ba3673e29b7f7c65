/*
 * Holds one app key for each store build and returns the key that matches the current build
 * target, along with Testing and Logging flags that callers set after construction.
 */
using CalbeVio.Target;
using UnityEngine;

namespace CalbeVio.Ads.Interstitial.AmazonAds
{
    public class AmazonAdsSettings
    {
        protected string AppKeyGooglePlay;
        protected string AppKeyAmazon;
        protected string AppKeyIOS;

        /// <summary>
        /// Both flags start false, and nothing in this class reads them.
        /// </summary>
        public bool Testing { get; set; }
        public bool Logging { get; set; }

        public AmazonAdsSettings(string appKeyGooglePlay, string appKeyAmazon, string appKeyIOS)
        {
            AppKeyGooglePlay = appKeyGooglePlay;
            AppKeyAmazon = appKeyAmazon;
            AppKeyIOS = appKeyIOS;
        }

        /// <summary>
        /// Google Play is checked first, then Amazon, then iOS. If none of the three checks is
        /// true, the result is an empty string.
        /// </summary>
        public string GetAppKey()
        {
            if (BuildTarget.IsAndroidGooglePlay())
            {
                return AppKeyGooglePlay;
            }
            else if (BuildTarget.IsAndroidAmazon())
            {
                return AppKeyAmazon;
            }
            else if (BuildTarget.IsIOS())
            {
                return AppKeyIOS;
            }
            return string.Empty;
        }
    }
}
