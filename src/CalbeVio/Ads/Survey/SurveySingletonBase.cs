/*
 * Shared base for survey provider singletons: a subclass creates its SurveyBase in InitOnStart,
 * and the public methods forward to it, returning false or 0 while it is absent. Settings can
 * arrive before Start; they are kept and handed to the survey once it exists. On app resume, the
 * settings recompute their priorities.
 */
using CalbeVio.Logging;
using CalbeVio.Singleton;
using CalbeVio.Target;
using UnityEngine;

namespace CalbeVio.Ads.Survey
{
    public abstract class SurveySingletonBase<T> : Singleton<T>, ISurveySingleton where T : MonoBehaviour
    {

        protected SurveyBase Survey;
        protected SurveySettings Settings;

        protected SurveySingletonBase()
        {}

        void Start ()
        {
            // Runs before the re-registration so that settings stored by an earlier
            // RegisterSettings call reach the survey created here.
            InitOnStart ();

            if (Settings != null)
                RegisterSettings (Settings);


        }

        protected abstract void InitOnStart ();

        public bool ShowSurvey ()
        {
            if(Logging.Logging.IsDebugging)
                Logging.Logging.Log(this, "ShowSurvey");
            
            if(Survey != null)
                return Survey.ShowSurvey();
            
            return false;
        }

        public bool HasSurvey ()
        {
            if(Logging.Logging.IsDebugging)
                Logging.Logging.Info(this, "HasSurvey");
            
            if(Survey != null)
                return Survey.HasSurvey();
            
            return false;
        }

        public bool IsSupportedPlatformOrEditor()
        {
            // True only for the Android or iOS build targets as reported by BuildTarget.
            return BuildTarget.IsAnyAndroid() || BuildTarget.IsIOS();
        }

        public void RegisterSettings(SurveySettings settings)
        {
            if(Logging.Logging.IsDebugging)
                Logging.Logging.Info(this, "RegisterSettings");
            
            // Stored regardless of platform, so that Start can forward it later.
            Settings = settings;
            if(IsSupportedPlatformOrEditor() && Survey != null)
                Survey.RegisterSettings(settings);
        }

        public int GetPotentialReward()
        {
            if(Survey != null)
                return Survey.GetPotentialReward();

            return 0;
        }

        //we need to recalc on app resume
        void OnApplicationPause(bool pauseStatus) {
            if (Logging.Logging.IsDebugging)
                Logging.Logging.Info(this, "OnApplicationPause: " + pauseStatus);

            // A pauseStatus of false means resume; RecomputePriorities still skips the work within
            // 60 minutes of its last run.
            if (!pauseStatus && Settings != null) {
                Settings.RecomputePriorities ();
            }
        }

    }
}
