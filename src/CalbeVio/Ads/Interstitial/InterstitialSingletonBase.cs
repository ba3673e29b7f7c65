/*
 * Generic singleton wrapper around one provider's InterstitialBase component, exposing it through
 * the fullscreen and more-games interface that InterstitialSettings uses. Settings can arrive
 * before or after Start: they are stored, then forwarded to the component once it exists. Every
 * query and show call returns false while no component exists, and each resume asks the settings
 * to recompute fullscreen priorities.
 */
using UnityEngine;
using CalbeVio.Logging;
using CalbeVio.Singleton;
using CalbeVio.Target;

namespace CalbeVio.Ads.Interstitial
{
    public abstract class InterstitialSingletonBase<T> : Singleton<T>, IFullscreenAndMoreGamesInterstitialSingleton where T: MonoBehaviour
    {
        /// <summary>
        /// Assigned by a subclass's InitOnStart; stays null for providers that create no component.
        /// </summary>
        protected InterstitialBase Interstitial;
        protected InterstitialSettings Settings;
	
        protected abstract void InitOnStart();

        #region Unity methods
        /// <summary>
        /// InitOnStart must come first, so that a component created there receives settings
        /// registered before Start.
        /// </summary>
        void Start()
        {
            InitOnStart();
            if (Settings != null)
            {
                RegisterSettings(Settings);
            }
        }
        #endregion

        #region Public methods
        public bool ShowFullscreen()
        {
            if (Logging.Logging.IsDebugging)
            {
                Logging.Logging.Log(this, "ShowFullscreen");
            }
            return Interstitial != null ? Interstitial.ShowFullscreen() : false;
        }

        public bool HasFullscreen()
        {
            if (Logging.Logging.IsDebugging)
            {
                Logging.Logging.Info(this, "HasFullscreen");
            }
            return Interstitial != null ? Interstitial.HasFullscreen() : false;
        }

        public bool IsFullscreenOpen()
        {
            return Interstitial != null ? Interstitial.IsFullscreenOpen() : false;
        }

        public bool ShowMoreGames()
        {
            if (Logging.Logging.IsDebugging)
            {
                Logging.Logging.Log(this, "ShowMoreGames");
            }
            return Interstitial != null ? Interstitial.ShowMoreGames() : false;
        }


        public bool HasMoreGames()
        {
            if (Logging.Logging.IsDebugging)
            {
                Logging.Logging.Info(this, "HasMoreGames");
            }
            return Interstitial != null ? Interstitial.HasMoreGames() : false;
        }

        public bool IsMoreGamesOpen()
        {
            return Interstitial != null ? Interstitial.IsMoreGamesOpen() : false;
        }

        /// <summary>
        /// Android or iOS by default. Subclasses may narrow this, and the result decides whether
        /// settings are forwarded to the component.
        /// </summary>
        public virtual bool IsSupportedPlatformOrEditor()
        {
            return BuildTarget.IsAnyAndroid() || BuildTarget.IsIOS();
        }

        public void RegisterSettings(InterstitialSettings settings)
        {
            if (Logging.Logging.IsDebugging)
            {
                Logging.Logging.Info(this, "RegisterSettings");
            }
            // Settings are stored even on an unsupported platform or with no component, so that
            // Start can forward them later.
            Settings = settings;
            if (IsSupportedPlatformOrEditor() && Interstitial != null && Settings != null)
            {
                Interstitial.RegisterSettings(settings);
            }
        }
        #endregion

        void OnApplicationPause(bool pauseStatus)
        {
            if (Logging.Logging.IsDebugging)
            {
                Logging.Logging.Info(this, "OnApplicationPause: " + pauseStatus);
            }
            // Acts only on resume with settings present, and the hour throttle inside
            // RecomputePrioritiesFullscreen decides whether anything changes. When several
            // singletons hold the same settings object, the first call on a resume resets the
            // clock and the others return early.
            if (!pauseStatus && Settings != null)
            {
                Settings.RecomputePrioritiesFullscreen();
            }
		}
    }
}
