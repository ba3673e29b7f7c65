/*
 * An interstitial provider that shows nothing. Its platform check is always false, so the base
 * class's show methods return false without reaching these overrides, and its start, pause and
 * level-load hooks do nothing beyond logging.
 */
using CalbeVio.Logging;
using UnityEngine;

namespace CalbeVio.Ads.Interstitial.IAd
{
    public class IAd : InterstitialBase
    {
        private void InitAd()
        {
        
        }

        protected override void InitOnStart()
        {
            
        }

        protected override void InitOnAwake()
        {
            if (Logging.Logging.IsDebugging)
            {
                Logging.Logging.Info(this, "InitOnAwake");
            }
        }

        protected override bool ShowMoreGamesInternal()
        {
            return false;
        }

        protected override bool ShowFullscreenInternal()
        {
            return false;
        }

        protected override bool IsSupportedPlatform()
        {
            return false;
        }

		public void OnLoaded()
		{
		}

		/// <summary>
		/// Unity calls this after each scene load; it logs and then calls InitAd, whose body is
		/// empty.
		/// </summary>
		private void OnLevelWasLoaded(int level)
		{
			if (Logging.Logging.IsDebugging)
			{
				Logging.Logging.Log(this, "OnLevelWasLoaded");
			}
			InitAd();
		}

		void OnApplicationPause(bool pauseStatus)
		{
			if (Logging.Logging.IsDebugging)
			{
				Logging.Logging.Info(this, "OnApplicationPause: " + pauseStatus);
			}
			if (IsSupportedPlatform())
			{
				if (!pauseStatus)
				{
                    InitAd();
                }
			}
		}
    }
}
