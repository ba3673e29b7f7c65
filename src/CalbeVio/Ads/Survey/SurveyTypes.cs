/*
 * Declares the survey singleton contract, its open, close and finish delegates, and the survey
 * provider kinds.
 */
namespace CalbeVio.Ads.Survey
{
	public interface ISurveySingleton
	{
		int GetPotentialReward();
		bool HasSurvey();
		bool ShowSurvey();
		bool IsSupportedPlatformOrEditor();
		void RegisterSettings(SurveySettings settings);
	}

	public delegate void OnSurveyClosedDelegate();
	/// <summary>
	/// Carries the reward as an int, the same type GetPotentialReward returns.
	/// </summary>
	public delegate void OnSurveyFinishedDelegate(int reward);
	public delegate void OnSurveyOpenedDelegate();

	public enum SurveyTypes
	{
		Pollfish	= 0,
	}
}
