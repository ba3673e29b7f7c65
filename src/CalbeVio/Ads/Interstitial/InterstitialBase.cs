/*
 * Abstract MonoBehaviour base for one ad provider. Subclasses supply setup hooks and the
 * platform-specific show calls, and keep the four protected availability and open flags current
 * from their SDK callbacks. The public methods gate show requests on IsSupportedPlatform and
 * expose the flags as read-only queries to the singleton wrapper.
 */
using UnityEngine;
using CalbeVio.Logging;

namespace CalbeVio.Ads.Interstitial
{
    public abstract class InterstitialBase : MonoBehaviour
    {
        /// <summary>
        /// Stays null until RegisterSettings runs on a supported platform; subclasses report opened
        /// and closed ads back through it.
        /// </summary>
        protected InterstitialSettings Settings;
        protected bool FullscreenAvailable = false;
        protected bool FullscreenOpen = false;
        protected bool MoreGamesAvailable = false;
        protected bool MoreGamesOpen = false;

        #region Protected methods
        protected abstract void InitOnStart();
        protected abstract void InitOnAwake();

        protected abstract bool ShowFullscreenInternal();
        protected abstract bool ShowMoreGamesInternal();
        protected abstract bool IsSupportedPlatform();
        #endregion

        #region Unity methods
        /// <summary>
        /// Unity runs Awake before Start, so InitOnAwake precedes InitOnStart.
        /// </summary>
        void Start()
        {
            InitOnStart();
        }

        void Awake()
        {
            InitOnAwake();
        }
        #endregion

        #region Public methods
        public bool ShowFullscreen()
        {
            if (IsSupportedPlatform())
            {
                return ShowFullscreenInternal();
            }
            else
            {
                return false;
            }
        }

        public virtual bool HasFullscreen()
        {
            return FullscreenAvailable;
        }

        public bool IsFullscreenOpen()
        {
            return FullscreenOpen;
        }

        public bool HasMoreGames()
        {
            return MoreGamesAvailable;
        }

        public bool IsMoreGamesOpen()
        {
            return MoreGamesOpen;
        }

        public bool ShowMoreGames()
        {
            if (IsSupportedPlatform())
            {
                return ShowMoreGamesInternal();
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// On an unsupported platform the argument is dropped and Settings keeps its previous
        /// value.
        /// </summary>
        public void RegisterSettings(InterstitialSettings settings)
        {
            if (Logging.Logging.IsDebugging)
            {
                Logging.Logging.Info(this, "registerSettings");
            }
            if (IsSupportedPlatform())
            {
                Settings = settings;
            }
        }
        #endregion
    }
}
