/*
 * Analytics configuration set by the constructor, with setters open only to subclasses;
 * AnalyticsHandler.RegisterSettings reads it, and Init pushes it to the handler singleton.
 */
namespace CalbeVio.Analytics
{
    public class AnalyticsSettings
    {
        protected bool Initialized;

        /// <summary>
        /// By default a resume after 15 or more minutes of pause starts a new session, sample
        /// frequency is 100, and Unity errors are forwarded as analytics exceptions.
        /// </summary>
        public AnalyticsSettings(string trackingCode, bool logUnityExceptions = true, int minutesToCountAsNewSession = 15, int dispatchPeriod = 5, int sampleFrequency = 100, bool anonymizeIP = false, bool dryRun = false, int sessionTimeout = 1800)
        {
            if (Logging.Logging.IsDebugging) Logging.Logging.Info(this, "ctor");

            TrackingCode = trackingCode;
            LogUnityExceptions = logUnityExceptions;
            DispatchPeriod = dispatchPeriod;
            MinutesToCountAsNewSession = minutesToCountAsNewSession;
            SampleFrequency = sampleFrequency;
            AnonymizeIP = anonymizeIP;
            DryRun = dryRun;
            SessionTimeout = sessionTimeout;
        }

        public string TrackingCode { get; protected set; }

        public int DispatchPeriod { get; protected set; }

        public int SampleFrequency { get; protected set; }

        public bool AnonymizeIP { get; protected set; }

        public bool DryRun { get; protected set; }

        public int SessionTimeout { get; protected set; }

        public int MinutesToCountAsNewSession { get; protected set; }

        public bool LogUnityExceptions { get; protected set; }

        public void Init()
        {
            // Repeat calls return early, so the handler receives these settings only once from
            // here.
            if (Initialized) return;

            Initialized = true;
            GetAnalytics().RegisterSettings(this);
        }

        public AnalyticsHandler GetAnalytics()
        {
            return AnalyticsHandler.Instance;
        }
    }
}
