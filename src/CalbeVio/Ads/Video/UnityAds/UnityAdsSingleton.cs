/*
 * Singleton that, where IsSupportedPlatformOrEditor holds, adds the UnityAds video component in
 * InitOnStart and forwards any settings already registered; that component decides support itself
 * through Advertisement.isSupported.
 */
using CalbeVio.Logging;
using CalbeVio.Singleton;

namespace CalbeVio.Ads.Video.UnityAds
{
    public class UnityAdsSingleton : VideoSingletonBase<UnityAdsSingleton>
    {

        protected override void InitOnStart ()
        {
            if(Logging.Logging.IsDebugging)
                Logging.Logging.Info(this, "InitOnStart");
            if (!IsSupportedPlatformOrEditor ())
                return;

            Video = gameObject.AddComponent<global::CalbeVio.Ads.Video.UnityAds.UnityAds>();

            if (IsSupportedPlatformOrEditor () && Video != null && Settings != null)
                Video.RegisterSettings (Settings);
        }
    }
}
