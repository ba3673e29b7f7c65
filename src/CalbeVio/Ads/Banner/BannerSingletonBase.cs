/*
 * Generic singleton base that fronts one BannerBase component for a banner network. Show,
 * availability and open-state calls delegate to Banner and return false while it is null. Settings
 * may arrive before or after the subclass creates Banner in InitOnStart, and Start re-sends stored
 * settings so an early registration still reaches it. Resuming the app triggers a throttled
 * priority recompute.
 */
using CalbeVio.Singleton;

namespace CalbeVio.Ads.Banner {
    using Logging = CalbeVio.Logging.Logging;

    public abstract class BannerSingletonBase<T> : Singleton<T>, IBannerSingleton where T : UnityEngine.MonoBehaviour {
        protected BannerBase Banner;
        protected BannerSettings Settings;

        protected abstract void InitOnStart();

        private void Start() {
            InitOnStart();
            if (Settings != null) {
                // Runs after InitOnStart so the newly created Banner receives settings that were
                // registered before Start.
                RegisterSettings(Settings);
            }
        }

        public bool ShowBanner() {
            if (Logging.IsDebugging) {
                Logging.Log(this, "ShowBanner");
            }

            return Banner != null && Banner.ShowBanner();
        }

        public bool HasBanner() {
            if (Logging.IsDebugging) {
                Logging.Info(this, "HasBanner");
            }
            return Banner != null && Banner.HasBanner();
        }

        public bool IsBannerOpen() {
            return Banner != null && Banner.IsBannerOpen();
        }

        public virtual bool IsSupportedPlatformOrEditor() {
            return (CalbeVio.Target.BuildTarget.IsAnyAndroid()
                    || CalbeVio.Target.BuildTarget.IsIOS());
        }

        public void RegisterSettings(BannerSettings settings) {
            if (Logging.IsDebugging) {
                Logging.Info(this, "RegisterSettings");
            }
            // Stored unconditionally so Start can forward the settings later if Banner does not
            // exist yet.
            this.Settings = settings;

            if (IsSupportedPlatformOrEditor() && Banner != null
                && Settings != null) {
                Banner.RegisterSettings(settings);
            }
        }

        private void OnApplicationPause(bool pauseStatus) {
            if (Logging.IsDebugging) {
                Logging.Info(this, "OnApplicationPause: " + pauseStatus);
            }
            // Acts only on resume (pauseStatus false), and RecomputePrioritiesBanner itself skips
            // the work unless its interval has passed.
            if (!pauseStatus && Settings != null) {
                // the application just gained focus
                // recompute banners
                Settings.RecomputePrioritiesBanner();
            }
        }
    }
}
