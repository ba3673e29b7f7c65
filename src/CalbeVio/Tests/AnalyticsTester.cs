/*
 * Provides an OnGUI panel that sends a sample screen view, event, exception and in-app purchase
 * through the analytics object taken from Helper.GetAnalyticsSettings. That object is fetched once
 * in Start and kept in Settings. Another button throws an uncaught NullReferenceException from the
 * click handler, and a last one loads the OfferwallTest scene. Start also registers
 * Application.Quit on the back-key handler when no delegate is registered yet.
 */
using UnityEngine;
using CalbeVio.Singleton;
using CalbeVio.Logging;
using CalbeVio.SpitAndRun;

namespace CalbeVio.Tests
{
    public class AnalyticsTester : MonoBehaviour
    {
        Analytics.AnalyticsSettings Settings;

        void Start()
        {
            if (Logging.Logging.IsDebugging)
            {
                Logging.Logging.Log(this, "Start");
            }
            
            // Settings is assigned only here, so every log button goes through the object fetched
            // in Start.
            Settings = Helper.GetAnalyticsSettings();
            
            // BackKey
            Infrastructure.BackKeyHandler backKeyHandler = Singleton<Infrastructure.BackKeyHandler>.Instance;
            // Quit is registered only when the back-key handler is empty, so a delegate pushed by
            // another tester is not joined by a second one.
            if (backKeyHandler.GetDelegateCount() == 0)
            {
                backKeyHandler.PushDelegate(() =>
                {
                    Application.Quit();
                });
            }
        }

        void logScreen()
        {
            if (Logging.Logging.IsDebugging)
            {
                Logging.Logging.Log(this, "logScreen");
            }
            
            Settings.GetAnalytics().LogScreenView("TestScreen");
        }

        void logEvent()
        {
            if (Logging.Logging.IsDebugging)
            {
                Logging.Logging.Log(this, "logEvent");
            }

            Settings.GetAnalytics().LogEvent("category", "action", "label", 2);
        }

        void logUnityException()
        {
            object lhs = null;
            // Calling ToString on a null reference throws NullReferenceException. Nothing here
            // catches it, so it leaves the OnGUI button handler and reaches Unity's own exception
            // handling.
            lhs.ToString();
        }

        void logException()
        {
            if (Logging.Logging.IsDebugging)
            {
                Logging.Logging.Log(this, "logException");
            }

            Settings.GetAnalytics().LogException("exception text", true);
        }

        void logIAP()
        {
            if (Logging.Logging.IsDebugging)
            {
                Logging.Logging.Log(this, "logIAP");
            }

            Settings.GetAnalytics().LogInAppPurchase("TA5", "Item5", "Item5ID");
        }

        void OnGUI()
        {
            if (GUI.Button(new Rect(10, 10, 200, 50), "Log Screen"))
            {
                logScreen();
            }

            if (GUI.Button(new Rect(10, 70, 200, 50), "Log Event"))
            {
                logEvent();
            }

            if (GUI.Button(new Rect(10, 130, 200, 50), "Log Exception"))
            {
                logException();
            }
            
            if (GUI.Button(new Rect(10, 190, 200, 50), "Log IAP"))
            {
                logIAP();
            }
            
            if (GUI.Button(new Rect(10, 250, 200, 50), "Make Unity Exception"))
            {
                logUnityException();
            }

            // Starting at y=340 leaves a gap below the Make Unity Exception button, which spans
            // y=250–300.
            if (GUI.Button(new Rect(10, 340, 200, 50), "Offerwall scene"))
            {
                Application.LoadLevel("OfferwallTest");
            }
        }
    }
}
