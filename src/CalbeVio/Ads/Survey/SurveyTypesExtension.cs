/*
 * Maps each SurveyTypes value to its singleton: GetSurvey returns the Pollfish singleton instance,
 * IsInstantiated reports HasInstance for it, and any other value yields null or false.
 */
using CalbeVio.Ads.Survey.Pollfish;
using CalbeVio.Singleton;

namespace CalbeVio.Ads.Survey
{
    internal static class SurveyTypesExtension
    {
        public static ISurveySingleton GetSurvey(this SurveyTypes surveyType)
        {
            switch (surveyType)
            {
                case SurveyTypes.Pollfish: return Singleton<PollfishSingleton>.Instance;
            }

            return null;
        }

        public static bool IsInstantiated(this SurveyTypes surveyType)
        {
            switch (surveyType)
            {
                case SurveyTypes.Pollfish: return Singleton<PollfishSingleton>.HasInstance;
            }

            return false;
        }
    }
}
