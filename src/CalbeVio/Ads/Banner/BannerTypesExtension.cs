/*
 * Maps BannerTypes values to their singleton banner objects. Only AdMob is mapped, so every other
 * value yields null from GetBanner and false from IsInstantiated.
 */
using CalbeVio.Ads.Banner.AdMob;
using CalbeVio.Singleton;

namespace CalbeVio.Ads.Banner {
    internal static class BannerTypesExtension {
        public static IBannerSingleton GetBanner(this BannerTypes bannerType) {
            switch (bannerType) {
                case BannerTypes.AdMob: {
                        return Singleton<AdMobSingleton>.Instance;
                    }
                default: {
                        return null;
                    }
            }
        }

        public static bool IsInstantiated(this BannerTypes bannerType) {
            switch (bannerType) {
                case BannerTypes.AdMob: {
                        // Reports HasInstance instead of going through Instance.
                        return Singleton<AdMobSingleton>.HasInstance;
                    }
                default: {
                        return false;
                    }
            }
        }
    }
}
