/*
 * Base component for video ad providers: Unity calls Awake and then Start, which drive InitOnAwake
 * and InitOnStart, and subclasses keep Available and Open current from their SDK callbacks.
 */
using CalbeVio.Logging;
using UnityEngine;

namespace CalbeVio.Ads.Video
{
    public abstract class VideoBase : MonoBehaviour
    {
        protected VideoSettings Settings;

        protected bool Available;
        protected bool Open;

        void Start ()
        {
            InitOnStart();
        }

        void Awake ()
        {
            InitOnAwake ();
        }

        protected abstract bool IsSupportedPlatform ();
        protected abstract void InitOnStart ();
        protected abstract void InitOnAwake ();

        public bool ShowVideo ()
        {
            // On an unsupported platform, ShowVideo returns false without reaching the subclass.
            if (IsSupportedPlatform ())
                return ShowVideoInternal();

            return false;
        }

        protected abstract bool ShowVideoInternal ();

        /// <summary>
        /// Subclasses may override this; UnityAds uses its override to start availability retries.
        /// </summary>
        public virtual bool HasVideo ()
        {
            //already platform specific - see SdkTypes
            return Available;
        }

        public bool IsVideoOpen ()
        {
            return Open;
        }

        public void RegisterSettings (VideoSettings settings)
        {
            if(Logging.Logging.IsDebugging)
                Logging.Logging.Info(this, "registerSettings");
            
            // Settings are kept only on supported platforms, so on other platforms Settings stays
            // null.
            if (IsSupportedPlatform ())
                Settings = settings;

        }
    }
}
