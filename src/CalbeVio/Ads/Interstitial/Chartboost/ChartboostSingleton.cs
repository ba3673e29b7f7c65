/*
 * Creates the Chartboost component on the singleton's own GameObject at start, on Android or iOS
 * builds, and hands it any settings already registered.
 */
using CalbeVio.Logging;

namespace CalbeVio.Ads.Interstitial.Chartboost
{
    public class ChartboostSingleton : InterstitialSingletonBase<ChartboostSingleton>
    {
        protected override void InitOnStart()
        {
            if (Logging.Logging.IsDebugging)
            {
                Logging.Logging.Info(this, "InitOnStart");
            }
            if (IsSupportedPlatformOrEditor())
            {
                // The added component's Start runs later, so settings forwarded here are in place
                // before its InitOnStart reads Settings.ChartboostSettings.
                Interstitial = gameObject.AddComponent<Chartboost>();
                if (IsSupportedPlatformOrEditor() && Interstitial != null && Settings != null)
                {
                    Interstitial.RegisterSettings(Settings);
                }
            }
        }
    }
}
