/*
 * Singleton that, on Android Google Play or iOS targets, adds the AdMob interstitial component to
 * its own GameObject and hands it the registered settings.
 */
using CalbeVio.Target;

namespace CalbeVio.Ads.Interstitial.AdMob {
    using Logging = CalbeVio.Logging.Logging;

    public class AdMobSingleton : InterstitialSingletonBase<AdMobSingleton> {
        protected override void InitOnStart() {
            if (Logging.IsDebugging) {
                Logging.Info(this, "InitOnStart");
            }

            if (IsSupportedPlatformOrEditor()) {
                Interstitial = gameObject.AddComponent<AdMob>();
                if (IsSupportedPlatformOrEditor() && Interstitial != null && Settings != null) {
                    // This runs right after AddComponent and before the new component's Start,
                    // where AdMob.InitOnStart reads Settings.
                    Interstitial.RegisterSettings(Settings);
                }
            }
        }

        public override bool IsSupportedPlatformOrEditor() {
            return BuildTarget.IsAndroidGooglePlay()
                || BuildTarget.IsIOS();
        }
    }
}
