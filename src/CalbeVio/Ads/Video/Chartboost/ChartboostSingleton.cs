/*
 * Singleton that, where IsSupportedPlatformOrEditor holds, adds the Chartboost video component to
 * its GameObject at start and hands it any settings registered earlier; that component then sets
 * up the Chartboost plugin itself.
 */
using CalbeVio.Logging;
using CalbeVio.Singleton;

namespace CalbeVio.Ads.Video.Chartboost
{
    public class ChartboostSingleton : VideoSingletonBase<ChartboostSingleton>
    {

        protected override void InitOnStart ()
        {
            if(Logging.Logging.IsDebugging)
                Logging.Logging.Info(this, "InitOnStart");
            
            if (!IsSupportedPlatformOrEditor ())
                return;

            Video = gameObject.AddComponent<global::CalbeVio.Ads.Video.Chartboost.Chartboost>();

            if (IsSupportedPlatformOrEditor () && Video != null && Settings != null)
                Video.RegisterSettings (Settings);
        }
    }
}
