/*
 * A test screen for surveys. Start builds survey settings from the network settings and wires
 * Finished, Opened and Closed in as callbacks. OnGUI offers one button for a named survey type,
 * one for whichever survey the settings return next, and one that loads the social test scene.
 * Showing goes through ISurveySingleton.ShowSurvey, whose bool is logged, and the callbacks only
 * log what they receive.
 */
using CalbeVio.Ads.Survey;
using CalbeVio.Extensions;
using CalbeVio.Infrastructure;
using CalbeVio.Logging;
using CalbeVio.Singleton;
using CalbeVio.SpitAndRun;
using UnityEngine;

namespace CalbeVio.Tests
{

    public class SurveyTester : MonoBehaviour
    {

        /// <summary>
        /// Null until Start runs; both show methods read it.
        /// </summary>
        private SurveySettings Settings;

        void Start()
        {
            if (Logging.Logging.IsDebugging)
            {
                Logging.Logging.Log(this, "Start");
            }

            // Finished is passed as the first callback and receives an int amount;
            // multiplierPerCent is 0.5 and maxReward is 20.
            this.Settings = Helper.GetSurveySettings(Helper.GetNetworkSettings(), this.Finished, this.Opened, this.Closed, multiplierPerCent: 0.5f, maxReward: 20);

            // The quit delegate is pushed only while the back-key handler has none, so an existing
            // one stays in place.
            if (BackKeyHandler.Instance.GetDelegateCount() == 0)
            {
                BackKeyHandler.Instance.PushDelegate(() => {
                    Application.Quit();
                });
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

        /// <summary>
        /// Called with an int amount through the settings; it only logs it.
        /// </summary>
        void Finished(int amount)
        {
            if (Logging.Logging.IsDebugging)
            {
                Logging.Logging.Log(this, "Finished: " + amount + "!!!!");
            }
        }

        void showSurvey(SurveyTypes surveyType)
        {
            if (Logging.Logging.IsDebugging)
            {
                Logging.Logging.Log(this, "showSurvey");
            }
            // GetSurvey may return null; then HasSurvey counts as false, the reward as 0, and
            // nothing is shown.
            ISurveySingleton survey = this.Settings.GetSurvey(surveyType);
            bool hasSurvey = survey != null ? survey.HasSurvey() : false;
            int potentialReward = survey != null ? survey.GetPotentialReward() : 0;
            if (Logging.Logging.IsDebugging)
            {
                Logging.Logging.Log(this, "showSurvey result: HasSurvey: " + hasSurvey + "/" + potentialReward + "/" + (survey != null ? survey.ToString() : "null"));
            }
            if (survey != null)
            {
                // The survey is shown whatever HasSurvey returned; that value is only logged.
                bool shown = survey.ShowSurvey();
                if (Logging.Logging.IsDebugging)
                {
                    Logging.Logging.Log(this, "showSurvey result: " + shown);
                }
            }
        }

        void showNextSurvey()
        {
            if (Logging.Logging.IsDebugging)
            {
                Logging.Logging.Log(this, "showNextSurvey");
            }
            // On null nothing is shown and "null" is logged.
            ISurveySingleton result = this.Settings.GetNextAvailableSurvey();
            if (Logging.Logging.IsDebugging)
            {
                Logging.Logging.Log(this, "showNextSurvey result: " + (result != null ? result.ToString() : "null"));
            }
            if (result != null)
            {
                bool shown = result.ShowSurvey();
                if (Logging.Logging.IsDebugging)
                {
                    Logging.Logging.Log(this, "showSurvey result: " + shown);
                }
            }
        }

        void OnGUI()
        {
            if (GUI.Button(new Rect(10, 10, 200, 50), "Pollfish Survey"))
            {
                this.showSurvey(SurveyTypes.Pollfish);
            }
            if (GUI.Button(new Rect(10, 70, 200, 50), "Next Survey"))
            {
                this.showNextSurvey();
            }

            if (GUI.Button(new Rect(10, 190, 200, 50), "Social scene"))
            {
                Application.LoadLevel("SocialTest");
            }
        }

    }
}
