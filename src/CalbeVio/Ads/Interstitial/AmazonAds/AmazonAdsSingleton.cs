/*
 * Singleton that, on a supported platform, adds the Amazon interstitial component to its
 * GameObject and passes it the registered settings before that component's Start reads them.
 */
namespace CalbeVio.Ads.Interstitial.AmazonAds {
    using Logging = CalbeVio.Logging.Logging;

    public class AmazonAdsSingleton : InterstitialSingletonBase<AmazonAdsSingleton> {

        protected override void InitOnStart() {
            if (Logging.IsDebugging) {
                Logging.Info(this, "InitOnStart");
            }

            if (IsSupportedPlatformOrEditor()) {
                Interstitial = gameObject.AddComponent<AmazonAds>();
                if (IsSupportedPlatformOrEditor() && Interstitial != null && Settings != null) {
                    Interstitial.RegisterSettings(Settings);
                }
            }
        }
    }
}
