/*
 * A test screen for video ads. Start builds video settings from the network settings and passes
 * Rewarded, Opened and Closed as its three callbacks. OnGUI offers a button for each of three
 * video types, one for the next available video and one that loads the billing test scene. Each
 * play path fetches an IVideoSingleton and logs it, and when it is not null, it calls ShowVideo
 * and logs the bool. The callbacks only log.
 */
using CalbeVio.Ads.Video;
using CalbeVio.Extensions;
using CalbeVio.Infrastructure;
using CalbeVio.Logging;
using CalbeVio.Singleton;
using CalbeVio.SpitAndRun;
using UnityEngine;

namespace CalbeVio.Tests
{

    public class VideoTester : MonoBehaviour
    {

        /// <summary>
        /// Null until Start runs; both play methods read it.
        /// </summary>
        private VideoSettings Settings;

        void Start()
        {
            if (Logging.Logging.IsDebugging)
            {
                Logging.Logging.Log(this, "Start");
            }

            this.Settings = Helper.GetVideoSettings(Helper.GetNetworkSettings(), this.Rewarded, this.Opened, this.Closed);

            // The quit delegate is pushed only while the back-key handler has none, so an existing
            // one stays in place.
            if (BackKeyHandler.Instance.GetDelegateCount() == 0)
            {
                BackKeyHandler.Instance.PushDelegate(() => {
                    Application.Quit();
                });
            }
        }
        
        void Rewarded()
        {
            if (Logging.Logging.IsDebugging)
            {
                Logging.Logging.Log(this, "Rewarded!!!");
            }
        }

        void Opened()
        {
            if (Logging.Logging.IsDebugging)
            {
                Logging.Logging.Log(this, "Opened!!!");
            }
        }

        void Closed()
        {
            if (Logging.Logging.IsDebugging)
            {
                Logging.Logging.Log(this, "Closed!!!");
            }
        }

        void playVideo(VideoTypes videoType)
        {
            if (Logging.Logging.IsDebugging)
            {
                Logging.Logging.Log(this, "playVideo");
            }
            // HasVideo is only logged; the video is shown whatever it returns.
            bool hasVideo = this.Settings.GetVideo(videoType).HasVideo();
            IVideoSingleton video = this.Settings.GetVideo(videoType);
            if (Logging.Logging.IsDebugging)
            {
                Logging.Logging.Log(this, "playVideo result: HasVideo: " + hasVideo + "/" + (video != null ? video.ToString() : "null"));
            }
            if (video != null)
            {
                bool shown = video.ShowVideo();
                if (Logging.Logging.IsDebugging)
                {
                    Logging.Logging.Log(this, "playVideo result: " + shown);
                }
            }
        }

        void playNextVideo()
        {
            if (Logging.Logging.IsDebugging)
            {
                Logging.Logging.Log(this, "playNextVideo");
            }
            // On null nothing is shown and "null" is logged.
            IVideoSingleton result = this.Settings.GetNextAvailableVideo();
            if (Logging.Logging.IsDebugging)
            {
                Logging.Logging.Log(this, "playNextVideo result: " + (result != null ? result.ToString() : "null"));
            }
            if (result != null)
            {
                bool shown = result.ShowVideo();
                if (Logging.Logging.IsDebugging)
                {
                    Logging.Logging.Log(this, "playVideo result: " + shown);
                }
            }
        }

        void OnGUI()
        {
            // Buttons sit 60 pixels apart: three video types, then the next-available button at y
            // 190.
            if (GUI.Button(new Rect(10, 10, 200, 50), "AdColony Video"))
            {
                this.playVideo(VideoTypes.AdColony);
            }
            if (GUI.Button(new Rect(10, 70, 200, 50), "Chartboost Video"))
            {
                this.playVideo(VideoTypes.Chartboost);
            }
            if (GUI.Button(new Rect(10, 130, 200, 50), "UnityAds Video"))
            {
                this.playVideo(VideoTypes.UnityAds);
            }
            if (GUI.Button(new Rect(10, 190, 200, 50), "Next Video"))
            {
                this.playNextVideo();
            }

            if (GUI.Button(new Rect(10, 300, 200, 50), "Billing scene"))
            {
                Application.LoadLevel("BillingTest");
            }
        }
    }
}
