/*
 * Maps each InterstitialTypes value to its provider's singleton, either returning the instance or
 * only checking whether one exists.
 */
using CalbeVio.Ads.Interstitial.AdMob;
using CalbeVio.Ads.Interstitial.AmazonAds;
using CalbeVio.Ads.Interstitial.Chartboost;
using CalbeVio.Ads.Interstitial.IAd;
using CalbeVio.Singleton;

namespace CalbeVio.Ads.Interstitial
{
    internal static class InterstitialTypesExtension
    {
        /// <summary>
        /// Any value without a case gives null, which the null checks in InterstitialSettings skip.
        /// </summary>
        public static IFullscreenAndMoreGamesInterstitialSingleton GetInterstitial(this InterstitialTypes interstitialType)
        {
            switch (interstitialType)
            {
                case InterstitialTypes.Chartboost: return ChartboostSingleton.Instance;
                case InterstitialTypes.AdMob: return AdMobSingleton.Instance;
                case InterstitialTypes.AmazonAds: return AmazonAdsSingleton.Instance;
                case InterstitialTypes.IAd: return IAdSingleton.Instance;
                default: return null;
            }
        }

        /// <summary>
        /// Reads HasInstance rather than going through Instance; unknown values give false.
        /// </summary>
        public static bool IsInstantiated(this InterstitialTypes interstitialType)
        {
            switch (interstitialType)
            {
                case InterstitialTypes.Chartboost: return ChartboostSingleton.HasInstance;
                case InterstitialTypes.AdMob: return AdMobSingleton.HasInstance;
                case InterstitialTypes.AmazonAds: return AmazonAdsSingleton.HasInstance;
                case InterstitialTypes.IAd: return IAdSingleton.HasInstance;
                default: return false;
            }
        }
    }
}
