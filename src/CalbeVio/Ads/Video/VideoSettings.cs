/*
 * Holds the video ad configuration and the ordered list of video types, and picks which provider
 * to play. The constructor stores callbacks and provider settings and fills the priority list from
 * the supplied delegate. Init, reached through the first GetVideo call, hands these settings to
 * each listed provider. RecomputePriorities reruns the delegate at most once an hour and registers
 * only types new to the list. GetNextAvailableVideo walks the list in order and returns the first
 * ready provider, while open and close callbacks are queued onto the main thread.
 */
using System;
using System.Collections.Generic;
using CalbeVio.Ads.Multipurpose.Chartboost;
using CalbeVio.Ads.Video.AdColony;
using CalbeVio.Ads.Video.UnityAds;
using CalbeVio.Logging;

namespace CalbeVio.Ads.Video
{
    public class VideoSettings
    {
        /// <summary>
        /// Minimum gap, in minutes, between two runs of the priority delegate; the check is
        /// inclusive, so exactly 60 minutes still returns early.
        /// </summary>
        private const int MINUTES_RECOMPUTE = 60;

        protected bool Initialized;

        public OnVideoRewardedDelegate OnVideoRewarded;

        private OnVideoOpenedDelegate OnVideoOpened;
        private OnVideoClosedDelegate OnVideoClosed;

        public Func<IList<VideoTypes>> ComputePriorities;

        /// <summary>
        /// UTC time of the last priority computation, set in the constructor and on each recompute
        /// that passes the interval check.
        /// </summary>
        private DateTime LastRecompute;

        public VideoSettings(OnVideoRewardedDelegate callbackRewarded,
                             OnVideoOpenedDelegate callbackOpened,
                             OnVideoClosedDelegate callbackClosed,
                             Func<IList<VideoTypes>> computePriorities,
                             AdColonySettings adColonySettings = null,
                             ChartboostSettings chartboostSettings = null,
                             UnityAdsSettings unityAdsSettings = null)
        {
            if (Logging.Logging.IsDebugging) Logging.Logging.Info(this, "ctor");

            if (callbackRewarded != null) OnVideoRewarded += callbackRewarded;
            if (callbackOpened != null) OnVideoOpened += callbackOpened;
            if (callbackClosed != null) OnVideoClosed += callbackClosed;

            AdColonySettings    = adColonySettings;
            ChartboostSettings  = chartboostSettings;
            UnityAdsSettings    = unityAdsSettings;

            ComputePriorities = computePriorities;
            // The delegate runs here immediately, so it must be non-null; its result order is the
            // order GetNextAvailableVideo tries providers.
            Priorities = computePriorities();

            LastRecompute = DateTime.Now.ToUniversalTime();
        }

        public UnityAdsSettings UnityAdsSettings { get; set; }

        public AdColonySettings AdColonySettings { get; set; }

        public ChartboostSettings ChartboostSettings { get; set; }

        private IList<VideoTypes> Priorities { get; set; }

        public void InvokeVideoOpened()
        {
            if (OnVideoOpened != null)
            {
                // The null check is repeated inside the lambda because subscribers can change
                // between queuing and running on the main thread.
                Threading.ThreadingHandler.Instance.QueueOnMainThread(() =>
                {
                    if (OnVideoOpened != null) OnVideoOpened();
                });
            }
        }

        public void InvokeVideoClosed()
        {
            if (OnVideoClosed != null)
            {
                Threading.ThreadingHandler.Instance.QueueOnMainThread(() =>
                {
                    if (OnVideoClosed != null) OnVideoClosed();
                });
            }
        }

        public void RecomputePriorities()
        {
            if (Logging.Logging.IsDebugging) Logging.Logging.Info(this, "RecomputePriorities");

            if (DateTime.Now.ToUniversalTime().Subtract(LastRecompute).TotalMinutes <= MINUTES_RECOMPUTE) return;

            LastRecompute = DateTime.Now.ToUniversalTime();
            var now = ComputePriorities();

            // A null result becomes an empty list here, and an empty list is stored as Priorities
            // at the end, so Init and GetNextAvailableVideo can still iterate it.
            var nowList = now != null ? new List<VideoTypes>(now) : new List<VideoTypes>(0);
            var prevList = Priorities != null ? new List<VideoTypes>(Priorities) : new List<VideoTypes>(0);

            // Removing every previous entry leaves only new types: previous [A, B] and new [B, C]
            // leave [C], so only C is registered. Remove drops one occurrence per call, so a type
            // listed twice now but once before is registered again.
            foreach (var video in prevList)
            {
                nowList.Remove(video);
            }

            foreach (var video in nowList)
            {
                var obj = GetVideo(video);
                if (obj != null) obj.RegisterSettings(this);
            }

            Priorities = now ?? new List<VideoTypes>(0);
        }

        public void Init()
        {
            // The flag is set before the loop because GetVideo calls Init again, and this early
            // return stops that from recursing.
            if (Initialized) return;

            Initialized = true;

            foreach (var videoType in Priorities)
            {
                var obj = GetVideo(videoType);
                if (obj != null) obj.RegisterSettings(this);
            }
        }

        public IVideoSingleton GetNextAvailableVideo()
        {
            foreach (var videoType in Priorities)
            {
                var obj = GetVideo(videoType);
                // Types with no provider object or nothing loaded are skipped; null means no
                // listed provider has a video.
                if (obj != null && obj.HasVideo()) return obj;
            }
            return null;
        }

        public IVideoSingleton GetVideo(VideoTypes videoType)
        {
            Init();
            return videoType.GetVideo();
        }
    }
}
