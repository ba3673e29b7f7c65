/*
 * Draws a two-column OnGUI test panel. Its buttons show interstitials, more-games, videos, surveys
 * and an offerwall using the settings held by AllTesterLoader's singleton instance, and one button
 * reloads the scene. Each play or show method follows the same path. It fetches an ad object by
 * type, as the next available one, or at random. It logs what it found when debugging is on, then
 * calls the object's Show method only if the object is non-null and logs the returned bool. Every
 * action reads Singleton<AllTesterLoader>.Instance at click time, so the loader's settings must
 * already exist when a button is pressed. Awake and Start here only log.
 */
using UnityEngine;
using CalbeVio.Singleton;
using CalbeVio.Logging;
using CalbeVio.SpitAndRun;

namespace CalbeVio.Tests
{
    public class AllTesterMain : MonoBehaviour
    {
        void Awake()
        {
            if (Logging.Logging.IsDebugging)
            {
                Logging.Logging.Log(this, "Awake");
            }
        }

        void Start()
        {
            if (Logging.Logging.IsDebugging)
            {
                Logging.Logging.Log(this, "Start");
            }
        }

        void playInterstitial(Ads.Interstitial.InterstitialTypes interstitialType)
        {
            if (Logging.Logging.IsDebugging)
            {
                Logging.Logging.Log(this, "playInterstitial");
            }

            // HasFullscreen is read from a separate GetFullscreen call before the null checks
            // below. This line therefore needs GetFullscreen to return an object for
            // interstitialType. Its value is only logged and does not decide whether the ad is
            // shown.
            bool _hasInterstitial = Singleton<AllTesterLoader>.Instance.interstitialSettings.GetFullscreen(interstitialType).HasFullscreen();
            Ads.Interstitial.IFullscreenInterstitialSingleton interstitial = Singleton<AllTesterLoader>.Instance.interstitialSettings.GetFullscreen(interstitialType);
            if (Logging.Logging.IsDebugging)
            {
                Logging.Logging.Log(this, "playInterstitial result: HasInterstitial: " + _hasInterstitial + "/" + (interstitial != null ? interstitial.ToString() : "null"));
            }
            // The short-circuit && means ShowFullscreen is never called on null, leaving shown
            // false, and the result log below is skipped when nothing was found.
            bool shown = interstitial != null && interstitial.ShowFullscreen();
            if (interstitial != null && Logging.Logging.IsDebugging)
            {
                Logging.Logging.Log(this, "playInterstitial result: " + shown);
            }
        }

        void playNextInterstitial()
        {
            if (Logging.Logging.IsDebugging)
            {
                Logging.Logging.Log(this, "playNextInterstitial");
            }

            // The interstitial settings choose which network comes next. A null result means none
            // was available and nothing is shown.
            Ads.Interstitial.IFullscreenInterstitialSingleton interstitial = Singleton<AllTesterLoader>.Instance.interstitialSettings.GetNextAvailableFullscreen();
            if (Logging.Logging.IsDebugging)
            {
                Logging.Logging.Log(this, "playNextInterstitial result: " + (interstitial != null ? interstitial.ToString() : "null"));
            }
            bool shown = interstitial != null && interstitial.ShowFullscreen();
            if (interstitial != null && Logging.Logging.IsDebugging)
            {
                Logging.Logging.Log(this, "playInterstitial result: " + shown);
            }
        }

        void playRandomInterstitial()
        {
            if (Logging.Logging.IsDebugging)
            {
                Logging.Logging.Log(this, "playRandomInterstitial");
            }

            // The random pick comes from Helper.GetNextRandomInterstitial applied to the loader's
            // interstitial settings, with the same null handling as the other actions.
            Ads.Interstitial.IFullscreenInterstitialSingleton interstitial = Helper.GetNextRandomInterstitial(Singleton<AllTesterLoader>.Instance.interstitialSettings, true);
            if (Logging.Logging.IsDebugging)
            {
                Logging.Logging.Log(this, "playRandomInterstitial result: " + (interstitial != null ? interstitial.ToString() : "null"));
            }
            bool shown = interstitial != null && interstitial.ShowFullscreen();
            if (interstitial != null && Logging.Logging.IsDebugging)
            {
                Logging.Logging.Log(this, "playRandomInterstitial result: " + shown);
            }
        }

        void playNextMoreGames()
        {
            if (Logging.Logging.IsDebugging)
            {
                Logging.Logging.Log(this, "playNextMoreGames");
            }

            // More-games objects come from the same interstitial settings but go through
            // IMoreGamesSingleton and ShowMoreGames instead of the fullscreen calls.
            Ads.Interstitial.IMoreGamesSingleton interstitial = Singleton<AllTesterLoader>.Instance.interstitialSettings.GetNextAvailableMoreGames();
            if (Logging.Logging.IsDebugging)
            {
                Logging.Logging.Log(this, "playNextMoreGames result: " + (interstitial != null ? interstitial.ToString() : "null"));
            }
            bool shown = interstitial != null && interstitial.ShowMoreGames();
            if (interstitial != null && Logging.Logging.IsDebugging)
            {
                Logging.Logging.Log(this, "playNextMoreGames result: " + shown);
            }
        }

        void playNextVideo()
        {
            if (Logging.Logging.IsDebugging)
            {
                Logging.Logging.Log(this, "playNextVideo");
            }

            // Takes the next available video from the loader's video settings. A null result skips
            // ShowVideo and the result log.
            Ads.Video.IVideoSingleton video = Singleton<AllTesterLoader>.Instance.videoSettings.GetNextAvailableVideo();
            if (Logging.Logging.IsDebugging)
            {
                Logging.Logging.Log(this, "playNextVideo result: " + (video != null ? video.ToString() : "null"));
            }
            bool shown = video != null && video.ShowVideo();
            if (video != null && Logging.Logging.IsDebugging)
            {
                Logging.Logging.Log(this, "playVideo result: " + shown);
            }
        }

        void playRandomVideo()
        {
            if (Logging.Logging.IsDebugging)
            {
                Logging.Logging.Log(this, "playRandomVideo");
            }

            Ads.Video.IVideoSingleton video = Helper.GetNextRandomVideo(Singleton<AllTesterLoader>.Instance.videoSettings, true);
            if (Logging.Logging.IsDebugging)
            {
                Logging.Logging.Log(this, "playRandomVideo result: " + (video != null ? video.ToString() : "null"));
            }
            bool shown = video != null && video.ShowVideo();
            if (video != null && Logging.Logging.IsDebugging)
            {
                Logging.Logging.Log(this, "playRandomVideo result: " + shown);
            }
        }

        void playVideo(Ads.Video.VideoTypes videoType)
        {
            if (Logging.Logging.IsDebugging)
            {
                Logging.Logging.Log(this, "playVideo");
            }

            // As with interstitials, HasVideo is read from its own GetVideo call without a null
            // check and only feeds the log. ShowVideo is guarded separately.
            bool _hasVideo = Singleton<AllTesterLoader>.Instance.videoSettings.GetVideo(videoType).HasVideo();
            Ads.Video.IVideoSingleton video = Singleton<AllTesterLoader>.Instance.videoSettings.GetVideo(videoType);
            if (Logging.Logging.IsDebugging)
            {
                Logging.Logging.Log(this, "playVideo result: HasVideo: " + _hasVideo + "/" + (video != null ? video.ToString() : "null"));
            }
            bool shown = video != null && video.ShowVideo();
            if (video != null && Logging.Logging.IsDebugging)
            {
                Logging.Logging.Log(this, "playVideo result: " + shown);
            }
        }

        void showNextSurvey()
        {
            if (Logging.Logging.IsDebugging)
            {
                Logging.Logging.Log(this, "showNextSurvey");
            }

            // The survey settings choose the next available survey. Null means nothing is shown
            // and no result is logged.
            Ads.Survey.ISurveySingleton survey = Singleton<AllTesterLoader>.Instance.surveySettings.GetNextAvailableSurvey();
            if (Logging.Logging.IsDebugging)
            {
                Logging.Logging.Log(this, "showNextSurvey result: " + (survey != null ? survey.ToString() : "null"));
            }
            bool shown = survey != null && survey.ShowSurvey();
            if (survey != null && Logging.Logging.IsDebugging)
            {
                Logging.Logging.Log(this, "showSurvey result: " + shown);
            }
        }

        void showOfferwall(Ads.Offerwall.OfferwallTypes type)
        {
            if (Logging.Logging.IsDebugging)
            {
                Logging.Logging.Log(this, "ShowOfferwall");
            }
            
            // Unlike the other actions, this chains straight to ShowOfferwall with no null check
            // and ignores any result, so it relies on GetOfferwall returning an object for type.
            Singleton<AllTesterLoader>.Instance.offerwallSettings.GetOfferwall(type).ShowOfferwall();
        }

        void reloadScene()
        {
            // LoadLevel finds AllMainReloadSceneTest by name, so that scene must be in the build
            // settings.
            Application.LoadLevel("AllMainReloadSceneTest");
        }

        void OnGUI()
        {
            // GUI.Button returns true only on the event pass in which the click lands, so each
            // action fires once per click even though OnGUI runs several times a frame. Rects are
            // screen pixels from the top-left. The left column at x=10 holds interstitial,
            // more-games and survey buttons; the right column at x=300 holds video, offerwall and
            // reload.
            if (GUI.Button(new Rect(10, 10, 200, 70), "Next IS"))
            {
                playNextInterstitial();
            }

            if (GUI.Button(new Rect(10, 90, 200, 50), "IS AdMob"))
            {
                playInterstitial(Ads.Interstitial.InterstitialTypes.AdMob);
            }

            if (GUI.Button(new Rect(10, 150, 200, 50), "IS CB"))
            {
                playInterstitial(Ads.Interstitial.InterstitialTypes.Chartboost);
            }

            if (GUI.Button(new Rect(10, 210, 200, 50), "IS Ama"))
            {
                playInterstitial(Ads.Interstitial.InterstitialTypes.AmazonAds);
            }

            if (GUI.Button(new Rect(10, 270, 200, 50), "IS iAd"))
            {
                playInterstitial(Ads.Interstitial.InterstitialTypes.IAd);
            }

            if (GUI.Button(new Rect(10, 330, 200, 50), "IS Random"))
            {
                playRandomInterstitial();
            }

            if (GUI.Button(new Rect(10, 390, 200, 50), "MG"))
            {
                playNextMoreGames();
            }

            // Starting at y=480 leaves a gap below the MG button, which spans y=390–440.
            if (GUI.Button(new Rect(10, 480, 200, 50), "Next Survey"))
            {
                showNextSurvey();
            }



            if (GUI.Button(new Rect(300, 10, 200, 70), "Next Video"))
            {
                playNextVideo();
            }

            if (GUI.Button(new Rect(300, 90, 200, 50), "V CB"))
            {
                playVideo(Ads.Video.VideoTypes.Chartboost);
            }
            
            if (GUI.Button(new Rect(300, 150, 200, 50), "V AC"))
            {
                playVideo(Ads.Video.VideoTypes.AdColony);
            }

            if (GUI.Button(new Rect(300, 210, 200, 50), "V UN"))
            {
                playVideo(Ads.Video.VideoTypes.UnityAds);
            }

            if (GUI.Button(new Rect(300, 270, 200, 50), "V Random"))
            {
                playRandomVideo();
            }
            
            if (GUI.Button(new Rect(300, 330, 200, 50), "OW"))
            {
                showOfferwall(Ads.Offerwall.OfferwallTypes.Tapjoy);
            }



            // With height 70 this button spans y=480–550, starting level with Next Survey.
            if (GUI.Button(new Rect(300, 480, 200, 70), "Reload Scene"))
            {
                reloadScene();
            }
        }
    }
}
