/*
 * Maps each VideoTypes value to its provider singleton: GetVideo returns the Chartboost, AdColony
 * or UnityAds instance, and IsInstantiated reports HasInstance for the same three types.
 */
using UnityEngine;
using CalbeVio.Ads.Video.Chartboost;
using CalbeVio.Ads.Video.AdColony;
using CalbeVio.Singleton;
using CalbeVio.Ads.Video.UnityAds;

namespace CalbeVio.Ads.Video
{
    internal static class VideoTypesExtension
    {
        public static IVideoSingleton GetVideo (this VideoTypes videoType)
        {
            switch (videoType)
            {
                case VideoTypes.Chartboost:
                    return Singleton<ChartboostSingleton>.Instance;
                case VideoTypes.AdColony:
                    return Singleton<AdColonySingleton>.Instance;
                case VideoTypes.UnityAds:
                    return Singleton<UnityAdsSingleton>.Instance;
            }

            // Values without a case reach this line and return null.
            return null;
        }

        /// <summary>
        /// Reads HasInstance instead of Instance, so it answers without going through the Instance
        /// property.
        /// </summary>
        public static bool IsInstantiated (this VideoTypes videoType)
        {
            switch (videoType)
            {
                case VideoTypes.Chartboost:
                    return Singleton<ChartboostSingleton>.HasInstance;
                case VideoTypes.AdColony:
                    return Singleton<AdColonySingleton>.HasInstance;
                case VideoTypes.UnityAds:
                    return Singleton<UnityAdsSingleton>.HasInstance;
            }

            return false;
        }
    }
}
