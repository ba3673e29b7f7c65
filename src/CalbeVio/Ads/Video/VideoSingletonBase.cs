/*
 * Base for provider singletons that wrap a VideoBase, forwarding show, availability and open-state
 * queries to it and returning false while no video object exists. Settings registered before
 * Unity's Start are kept and applied again after InitOnStart has set up the subclass, and each
 * resume from pause asks the settings to recompute priorities.
 */
using CalbeVio.Singleton;
using CalbeVio.Target;
using UnityEngine;

namespace CalbeVio.Ads.Video
{
    using Logging = CalbeVio.Logging.Logging;

    public abstract class VideoSingletonBase<T> : Singleton<T>, IVideoSingleton where T : MonoBehaviour
    {
        protected VideoBase Video;

        protected VideoSettings Settings;

        protected abstract void InitOnStart();

        protected VideoSingletonBase() { }

        private void Start()
        {
            InitOnStart();

            if (Settings != null)
            {
                RegisterSettings(Settings);
            }
        }

        public bool ShowVideo()
        {
            if (Logging.IsDebugging) Logging.Log(this, GetType() + " ShowVideo");

            return Video != null && Video.ShowVideo();
        }

        public bool HasVideo()
        {
            if (Logging.IsDebugging) Logging.Info(this, GetType() + " HasVideo");

            return Video != null && Video.HasVideo();
        }

        public bool IsSupportedPlatformOrEditor()
        {
            return BuildTarget.IsAnyAndroid() || BuildTarget.IsIOS();
        }

        public void RegisterSettings(VideoSettings settings)
        {
            if (Logging.IsDebugging) Logging.Info(this, GetType() + " RegisterSettings");

            Settings = settings;
            // Settings are stored on every call but passed to the video object only on Android or
            // iOS targets and once Video exists.
            if (IsSupportedPlatformOrEditor() && Video != null && Settings != null) Video.RegisterSettings(settings);
        }

        public bool IsVideoOpen()
        {
            return Video != null && Video.IsVideoOpen();
        }

        private void OnApplicationPause(bool pauseStatus)
        {
            if (Logging.IsDebugging) Logging.Info(this, "OnApplicationPause: " + pauseStatus);

            if (pauseStatus == false)
            {
                Settings.RecomputePriorities();
            }
        }
    }
}
