/*
 * Abstract Unity component for one banner network. Unity's Awake and Start hooks forward to the
 * subclass init methods, and the show and settings calls are gated by the subclass's platform
 * check. Subclasses keep BannerAvailable and BannerOpen current, and the getters only report them.
 */
using UnityEngine;

namespace CalbeVio.Ads.Banner {
    using Logging = CalbeVio.Logging.Logging;

    public abstract class BannerBase : MonoBehaviour {
        protected BannerSettings Settings;
        protected bool BannerAvailable;
        protected bool BannerOpen;

        protected abstract void InitOnStart();

        protected abstract void InitOnAwake();

        protected abstract bool ShowBannerInternal();

        protected abstract bool IsSupportedPlatform();

        private void Start() {
            InitOnStart();
        }

        private void Awake() {
            InitOnAwake();
        }

        public bool ShowBanner() {
            if (IsSupportedPlatform()) {
                return ShowBannerInternal();
            }
            return false;
        }

        public virtual bool HasBanner() {
            return BannerAvailable;
        }

        public bool IsBannerOpen() {
            return BannerOpen;
        }

        public void RegisterSettings(BannerSettings settings) {
            if (Logging.IsDebugging) {
                Logging.Info(this, "registerSettings");
            }
            // On an unsupported platform the settings are dropped, so Settings keeps whatever
            // value it had before.
            if (IsSupportedPlatform()) {
                this.Settings = settings;
            }
        }
    }
}
