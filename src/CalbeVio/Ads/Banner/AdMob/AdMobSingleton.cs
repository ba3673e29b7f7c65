/*
 * On an Android Google Play build or on iOS, adds an AdMob banner component to this GameObject at
 * start and passes it this singleton's settings. The component's own platform check calls back
 * into IsSupportedPlatformOrEditor here.
 */
using CalbeVio.Singleton;
using CalbeVio.Target;
using CalbeVio.Logging;

namespace CalbeVio.Ads.Banner.AdMob
{
    public class AdMobSingleton : BannerSingletonBase<AdMobSingleton>
    {
        public AdMobSingleton()
        {

        }

        protected override void InitOnStart()
        {
            if (Logging.Logging.IsDebugging)
            {
                Logging.Logging.Info(this, "InitOnStart");
            }

            if (IsSupportedPlatformOrEditor())
            {
                Banner = gameObject.AddComponent<AdMob>();

                if (IsSupportedPlatformOrEditor() && Banner != null && Banner != null)
                {
                    Banner.RegisterSettings(Settings);
                }
            }
        }

        public override bool IsSupportedPlatformOrEditor()
        {
            return BuildTarget.IsAndroidGooglePlay() || BuildTarget.IsIOS();
        }
    }
}
