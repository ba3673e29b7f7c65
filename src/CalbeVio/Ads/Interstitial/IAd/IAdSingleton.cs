/*
 * Singleton for the IAd provider that limits support to iOS builds. It never creates an IAd
 * component, so Interstitial stays null and every has, show and open query from the base returns
 * false.
 */
using CalbeVio.Logging;
using CalbeVio.Target;
using UnityEngine;

namespace CalbeVio.Ads.Interstitial.IAd
{
    public class IAdSingleton : InterstitialSingletonBase<IAdSingleton>
    {
        protected override void InitOnStart()
        {
            if (Logging.Logging.IsDebugging)
            {
                Logging.Logging.Info(this, "InitOnStart");
            }
        }

        public override bool IsSupportedPlatformOrEditor()
        {
            return BuildTarget.IsIOS();
        }

		void OnApplicationPause(bool pauseStatus)
		{
			if (Logging.Logging.IsDebugging)
			{
				Logging.Logging.Info(this, "OnApplicationPause: " + pauseStatus);
			}
		}
    }
}
