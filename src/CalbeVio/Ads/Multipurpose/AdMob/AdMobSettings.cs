/*
 * Holds AdMob ad unit ids for interstitials and banners for each store and platform, and returns
 * the one that matches the current build target.
 */
using CalbeVio.Target;

namespace CalbeVio.Ads.Multipurpose.AdMob
{
    public class AdMobSettings
    {
        protected string AdUnitInterstitialAndroidGooglePlay;
        protected string AdUnitInterstitialAndroidAmazon;
        protected string AdUnitInterstitialIOS;
        protected string AdUnitBannerAndroidGooglePlay;
        protected string AdUnitBannerAndroidAmazon;
        protected string AdUnitBannerIOS;

        public AdMobSettings(
            string adUnitInterstitialAndroidGooglePlay,
            string adUnitInterstitialAndroidAmazon,
            string adUnitInterstitialIOS,
            string adUnitBannerAndroidGooglePlay,
            string adUnitBannerAndroidAmazon,
            string adUnitBannerIOS)
        {
            AdUnitInterstitialAndroidGooglePlay = adUnitInterstitialAndroidGooglePlay;
            AdUnitInterstitialAndroidAmazon = adUnitInterstitialAndroidAmazon;
            AdUnitInterstitialIOS = adUnitInterstitialIOS;
            AdUnitBannerAndroidGooglePlay = adUnitBannerAndroidGooglePlay;
            AdUnitBannerAndroidAmazon = adUnitBannerAndroidAmazon;
            AdUnitBannerIOS = adUnitBannerIOS;
        }

        /// <summary>
        /// Targets are tested in the order Google Play, Amazon, iOS, and the first match wins; any
        /// other target gets an empty string. A Google Play build returns the Google Play unit even
        /// when the iOS one is also set.
        /// </summary>
        public string GetAdUnitInterstitial()
        {
            if (BuildTarget.IsAndroidGooglePlay())
            {
                return AdUnitInterstitialAndroidGooglePlay;
            }
            if (BuildTarget.IsAndroidAmazon())
            {
                return AdUnitInterstitialAndroidAmazon;
            }
            if (BuildTarget.IsIOS())
            {
                return AdUnitInterstitialIOS;
            }
            return string.Empty;
        }

        /// <summary>
        /// Same target order and empty-string fallback as GetAdUnitInterstitial, for banner units.
        /// </summary>
        public string GetAdUnitBanner()
        {
            if (BuildTarget.IsAndroidGooglePlay())
            {
                return AdUnitBannerAndroidGooglePlay;
            }
            if (BuildTarget.IsAndroidAmazon())
            {
                return AdUnitBannerAndroidAmazon;
            }
            if (BuildTarget.IsIOS())
            {
                return AdUnitBannerIOS;
            }
            return string.Empty;
        }
    }
}
