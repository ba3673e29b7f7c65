/*
 * Holds one ad unit string for each store build and returns the one that matches the current build
 * target.
 */
using CalbeVio.Target;
using UnityEngine;

namespace CalbeVio.Ads.Interstitial.AdMob
{
    public class AdMobSettings
    {
        protected string AdUnitAndroidGooglePlay;
        protected string AdUnitAndroidAmazon;
        protected string AdUnitIOS;

        /// <summary>
        /// The values are stored exactly as given, and no check is made for null or empty strings.
        /// </summary>
        public AdMobSettings(string adUnitAndroidGooglePlay, string adUnitAndroidAmazon, string adUnitIOS)
        {
            AdUnitAndroidGooglePlay = adUnitAndroidGooglePlay;
            AdUnitAndroidAmazon = adUnitAndroidAmazon;
            AdUnitIOS = adUnitIOS;
        }

        /// <summary>
        /// Google Play is checked first, then Amazon, then iOS, so the first true check wins. If
        /// none is true, the result is string.Empty rather than null.
        /// </summary>
        public string GetAdUnit()
        {
            if (BuildTarget.IsAndroidGooglePlay())
            {
                return AdUnitAndroidGooglePlay;
            }
            else if (BuildTarget.IsAndroidAmazon())
            {
                return AdUnitAndroidAmazon;
            }
            else if (BuildTarget.IsIOS())
            {
                return AdUnitIOS;
            }
            return string.Empty;
        }
    }
}
