/*
 * A test screen for the rating dialog. Start builds the rating settings and registers a quit
 * action for the back key. OnGUI then draws one button that opens the dialog, whose completion
 * Callback logs, and one that loads the video test scene.
 */
using CalbeVio.Extensions;
using CalbeVio.Infrastructure;
using CalbeVio.Logging;
using CalbeVio.Rating;
using CalbeVio.Singleton;
using CalbeVio.SpitAndRun;
using UnityEngine;

namespace CalbeVio.Tests
{

    public class RatingTester : MonoBehaviour
    {

        private RatingSettings Settings;

        void Start()
        {
            if (Logging.Logging.IsDebugging)
            {
                Logging.Logging.Log(this, "Start");
            }
            this.Settings = Helper.GetRatingSettings(7);
            // The quit delegate is pushed only while the back-key handler holds none, so a handler
            // that already has one is left as it is.
            if (BackKeyHandler.Instance.GetDelegateCount() == 0)
            {
                BackKeyHandler.Instance.PushDelegate(() => {
                    Application.Quit();
                });
            }
        }

        void Callback()
        {
            if (Logging.Logging.IsDebugging)
            {
                Logging.Logging.Log(this, "Rating payout");
            }
        }

        void showRating()
        {
            if (Logging.Logging.IsDebugging)
            {
                Logging.Logging.Log(this, "showRating");
            }
            // Callback is handed over as the dialog's completion action, and it only logs.
            this.Settings.GetRating().ShowRatingDialog(this.Callback);
        }

        void OnGUI()
        {
            if (GUI.Button(new Rect(10, 10, 200, 50), "Show rating"))
            {
                this.showRating();
            }
            if (GUI.Button(new Rect(10, 190, 200, 50), "Video scene"))
            {
                Application.LoadLevel("VideoTest");
            }
        }

    }
}
