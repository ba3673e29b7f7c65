/*
 * Keeps one Google Mobile Ads banner view loaded in the background, hidden at the top of the
 * screen, so that a later show request can reveal it. Start and app resume call CacheBanner. It
 * builds a new BannerView, hooks up its load events, requests an ad and hides the view. AdLoaded
 * sets the BannerAvailable flag, and ShowBannerInternal uses up that flag to show the banner once.
 * FreeBanner unhooks the events and destroys the view, both on disable and before a rebuild.
 */
using System;
using CalbeVio.Logging;
using CalbeVio.Target;
using GoogleMobileAds.Api;

namespace CalbeVio.Ads.Banner.AdMob
{
    public class AdMob : BannerBase
    {
        /// <summary>
        /// The single view owned by this component; it is null before the first cache and after
        /// FreeBanner.
        /// </summary>
        private BannerView _banner;

        public AdMob()
        {
        }

        protected override void InitOnStart()
        {
            if (Logging.Logging.IsDebugging)
            {
                Logging.Logging.Info(this, "InitOnStart");
            }

            if (IsSupportedPlatform())
            {
                CacheBanner();
            }
        }

        protected override void InitOnAwake()
        {
            if (Logging.Logging.IsDebugging)
            {
                Logging.Logging.Info(this, "InitOnAwake");
            }
        }

        protected override bool ShowBannerInternal()
        {
            if (Logging.Logging.IsDebugging)
            {
                Logging.Logging.Log(this, "ShowBannerInternal: " + BannerAvailable);
            }

            // The flag is cleared before Show, so a second call returns false until AdLoaded fires
            // for a new load.
            if (IsSupportedPlatform() && BannerAvailable && _banner != null)
            {
                BannerAvailable = false;
                _banner.Show();
                return true;
            }
            return false;
        }

        protected override bool IsSupportedPlatform()
        {
            return AdMobSingleton.Instance.IsSupportedPlatformOrEditor();
        }

        private void FreeBanner()
        {
            if (_banner != null)
            {
                if (Logging.Logging.IsDebugging)
                {
                    Logging.Logging.Log(this, "FreeBanner");
                }

                BannerAvailable = false;
                // Handlers are removed before Destroy, so late callbacks from the old view cannot
                // set BannerAvailable for its replacement.
                _banner.AdFailedToLoad -= AdFailedToLoad;
                _banner.AdLoaded -= AdLoaded;

                _banner.Destroy();
                _banner = null;
            }
            else
            {
                if (Logging.Logging.IsDebugging)
                {
                    Logging.Logging.Log(this, "FreeBanner no as not available");
                }
            }
        }

        private void CacheBanner()
        {
            // A ready, unshown banner is kept, so resuming the app does not throw away a loaded
            // ad.
            if (BannerAvailable && _banner != null)
            {
                if (Logging.Logging.IsDebugging)
                {
                    Logging.Logging.Log(this, "CacheBanner - not as already available");
                }
                return;
            }

            // This catches a view that is still loading or was already shown, and a stale flag
            // with no view; both are reset before a rebuild.
            if (_banner != null || BannerAvailable)
            {
                FreeBanner();
            }

            if (Logging.Logging.IsDebugging)
            {
                Logging.Logging.Log(this, "CacheBanner as not available");
            }

            _banner = new BannerView(Settings.AdMobSettings.GetAdUnitBanner(), AdSize.Banner, AdPosition.Top);

            AdRequest request = new AdRequest.Builder().Build();

            // Handlers are attached before LoadAd, so the load result cannot be missed.
            _banner.AdFailedToLoad += AdFailedToLoad;
            _banner.AdLoaded += AdLoaded;
            _banner.LoadAd(request);
            // The view is hidden at once, so it appears only through ShowBannerInternal.
            _banner.Hide();
        }

        private void AdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
        {
            if (Logging.Logging.IsDebugging)
            {
                Logging.Logging.Log(this, "AdFailedToLoad: " + args.Message);
            }
        }

        private void AdLoaded(object sender, EventArgs args)
        {
            if (Logging.Logging.IsDebugging)
            {
                Logging.Logging.Log(this, "AdLoaded");
            }

            BannerAvailable = true;
        }

        private void OnDisable()
        {
            if (Logging.Logging.IsDebugging)
            {
                Logging.Logging.Log(this, "OnDisable");
            }

            FreeBanner();
        }

        void OnApplicationPause(bool pauseStatus)
        {
            if (Logging.Logging.IsDebugging)
            {
                Logging.Logging.Info(this, "OnApplicationPause: " + pauseStatus);
            }

            // The banner is re-cached only on resume (pauseStatus false), not when pausing.
            if (IsSupportedPlatform() && !pauseStatus)
            {
                CacheBanner();
            }
        }
    }
}
