/*
 * Singleton wrapper around the GoogleAnalyticsV3 component that reports screens, events,
 * exceptions and purchases. Settings may arrive before Unity's Start; they are stored and applied
 * once InitOnStart has added and located the component, after which RegisterSettings copies the
 * configuration, optionally hooks Unity's log callback and logs a fresh session. Each logging
 * method does nothing while no component has been found. App name, package and version come from
 * Android Java calls, falling back to "unknown" on any failure. Resuming after a long enough pause
 * logs a new session.
 */
using System;
using UnityEngine;

namespace CalbeVio.Analytics
{
    using Logging = CalbeVio.Logging.Logging;

    public class AnalyticsHandler : Singleton.Singleton<AnalyticsHandler>
    {
        protected AnalyticsSettings Settings;

        protected GoogleAnalyticsV3 AnalyticsObject;

        /// <summary>
        /// UTC time of the last pause; before any pause it is the default DateTime, so a resume
        /// without a prior pause is measured against a time far in the past and normally logs a new
        /// session.
        /// </summary>
        private DateTime PauseTime = new DateTime();

        private void Start()
        {
            InitOnStart();

            if (Settings != null)
            {
                RegisterSettings(Settings);
            }
        }

        protected void InitOnStart()
        {
            if (Logging.IsDebugging) Logging.Info(this, "InitOnStart");

            gameObject.AddComponent<GoogleAnalyticsV3>();
            // A non-null AnalyticsObject is what later lets RegisterSettings and the logging
            // methods act.
            AnalyticsObject = FindObjectOfType<GoogleAnalyticsV3>();
        }

        public void RegisterSettings(AnalyticsSettings settings)
        {
            if (Logging.IsDebugging) Logging.Info(this, "RegisterSettings");

            Settings = settings;
            if (AnalyticsObject != null)
            {
                // The same tracking code is used for Android, iOS and other platforms.
                AnalyticsObject.androidTrackingCode = Settings.TrackingCode;
                AnalyticsObject.IOSTrackingCode = Settings.TrackingCode;
                AnalyticsObject.otherTrackingCode = Settings.TrackingCode;

                AnalyticsObject.dispatchPeriod = Settings.DispatchPeriod;
                AnalyticsObject.sampleFrequency = Settings.SampleFrequency;
                AnalyticsObject.anonymizeIP = Settings.AnonymizeIP;
                AnalyticsObject.dryRun = Settings.DryRun;
                AnalyticsObject.sessionTimeout = Settings.SessionTimeout;

                AnalyticsObject.productName = GetProductName();
                AnalyticsObject.bundleIdentifier = GetBundleIdentifier();
                AnalyticsObject.bundleVersion = GetBundleVersion();

                if (Logging.IsDebugging)
                {
                    Logging.Log(this,
                                "RegisterSettings. App Info: " + AnalyticsObject.productName + "/" +
                                AnalyticsObject.bundleIdentifier + "/" + AnalyticsObject.bundleVersion);
                }

                // Component logging is verbose only while the project's debug logging is on,
                // otherwise warnings only.
                AnalyticsObject.logLevel = Logging.IsDebugging
                    ? GoogleAnalyticsV3.DebugMode.VERBOSE
                    : GoogleAnalyticsV3.DebugMode.WARNING;

                if (Settings.LogUnityExceptions)
                {
                    Application.RegisterLogCallback(HandleLog);
                }

                // A fresh session logs the screen name start; resumes after a long pause log
                // restart instead.
                LogSessionStart(true);
            }
        }

        public override void OnDestroy()
        {
            // Uses the same flag that decided whether HandleLog was hooked.
            if (Settings.LogUnityExceptions)
            {
                Application.RegisterLogCallback(null);
            }

            base.OnDestroy();
        }

        private void HandleLog(string logString, string stackTrace, LogType type)
        {
            // Only errors and exceptions are reported, as non-fatal; any failure while reporting
            // is swallowed so the log callback never throws back into Unity's logging.
            try
            {
                if (type == LogType.Exception || type == LogType.Error)
                    LogException(type + ": " + logString + " -> " + stackTrace, false);
            }
            catch (Exception)
            {
            }
        }

        public void LogScreenView(string screenName)
        {
            if (AnalyticsObject != null)
                AnalyticsObject.LogScreen(screenName);
        }

        public void LogEvent(string category, string action, string label, long value = 0)
        {
            if (AnalyticsObject != null)
                AnalyticsObject.LogEvent(category, action, label, value);
        }

        public void LogException(string description, bool fatal)
        {
            if (AnalyticsObject != null)
            {
                AnalyticsObject.LogException(description, fatal);
                // Each exception is also sent as an event in category exception, with the
                // description as action and the fatal flag as the label True or False.
                LogEvent("exception", description, fatal ? bool.TrueString : bool.FalseString, 0);
            }
        }

        public void LogInAppPurchase(string transactionId, string item, string itemIdentifier)
        {
            if (AnalyticsObject != null)
            {
                // A purchase is recorded as a transaction plus one item of quantity 1 and price 0,
                // linked by the same transaction ID.
                AnalyticsObject.LogTransaction(new TransactionHitBuilder().
                    SetTransactionID(transactionId).
                    SetAffiliation("In App Purchase"));
                AnalyticsObject.LogItem(new ItemHitBuilder().
                    SetTransactionID(transactionId).
                    SetQuantity(1).
                    SetPrice(0).
                    SetName(item).
                    SetSKU(itemIdentifier));
            }
        }

        /// <summary>
        /// Reads the Android package name from the current Unity activity; on other platforms or
        /// any failure the calls throw and the result stays unknown.
        /// </summary>
        private string GetBundleIdentifier()
        {
            var bundleIdentitifer = "unknown";
            try
            {
                var unityPlayerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                var activity = unityPlayerClass.GetStatic<AndroidJavaObject>("currentActivity");

                var packageName = activity.Call<string>("getPackageName");

                bundleIdentitifer = packageName;
            }
            catch (Exception)
            {
            }

            return bundleIdentitifer;
        }

        private string GetBundleVersion()
        {
            var bundleVersion = "unknown";
            try
            {
                var unityPlayerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                var activity = unityPlayerClass.GetStatic<AndroidJavaObject>("currentActivity");

                var packageName = activity.Call<string>("getPackageName");

                var packageManager = activity.Call<AndroidJavaObject>("getPackageManager");
                // Flags value 0 requests package info without optional fields; versionName is read
                // from it.
                var packageInfo = packageManager.Call<AndroidJavaObject>("getPackageInfo", packageName, 0);

                bundleVersion = packageInfo.Get<string>("versionName");
            }
            catch (Exception)
            {
            }

            return bundleVersion;
        }

        private string GetProductName()
        {
            var productName = "unknown";
            try
            {
                var unityPlayerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                var activity = unityPlayerClass.GetStatic<AndroidJavaObject>("currentActivity");

                var packageName = activity.Call<string>("getPackageName");

                var packageManager = activity.Call<AndroidJavaObject>("getPackageManager");
                var applicationInfo = packageManager.Call<AndroidJavaObject>("getApplicationInfo", packageName, 0);
                // getApplicationLabel returns a CharSequence, so toString turns it into the
                // display name.
                var applicationLabel = packageManager.Call<AndroidJavaObject>("getApplicationLabel", applicationInfo);

                productName = applicationLabel.Call<string>("toString");
            }
            catch (Exception)
            {
            }

            return productName;
        }

        private void LogSessionStart(bool fresh)
        {
            if (AnalyticsObject != null)
            {
                AnalyticsObject.StartSession();
                LogScreenView(fresh ? "start" : "restart");
            }
        }

        private void OnApplicationPause(bool pauseStatus)
        {
            if (pauseStatus)
            {
                PauseTime = DateTime.Now.ToUniversalTime();
            }
            else
            {
                var sec = DateTime.Now.ToUniversalTime();
                // With MinutesToCountAsNewSession 15, a 20-minute pause logs a restart session, a
                // 10-minute pause logs nothing, and exactly 15 minutes also counts.
                if (sec.Subtract(PauseTime).TotalMinutes >= Settings.MinutesToCountAsNewSession)
                {
                    LogSessionStart(false);
                }
            }
        }
    }
}
