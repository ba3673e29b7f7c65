/*
 * Singleton that, where IsSupportedPlatformOrEditor holds, attaches the AdColony video component
 * to its own GameObject in InitOnStart and passes it any settings already registered.
 */
using CalbeVio.Logging;
using CalbeVio.Singleton;

namespace CalbeVio.Ads.Video.AdColony
{
    public class AdColonySingleton : VideoSingletonBase<AdColonySingleton>
    {
        protected override void InitOnStart ()
        {
            if(Logging.Logging.IsDebugging)
                Logging.Logging.Info(this, "InitOnStart");

            if (!IsSupportedPlatformOrEditor ())
                return;

            Video = gameObject.AddComponent<global::CalbeVio.Ads.Video.AdColony.AdColony>();

            if (IsSupportedPlatformOrEditor () && Video != null && Settings != null)
                Video.RegisterSettings (Settings);
        }
    }
}
