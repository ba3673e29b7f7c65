/*
 * Abstract MonoBehaviour for one survey provider. Awake and Start forward to subclass init hooks,
 * and pause events go to the subclass. ShowSurvey and RegisterSettings act only when
 * IsSupportedPlatform holds. Available and Open hold the current survey's state, which subclasses
 * maintain and HasSurvey reports.
 */
using CalbeVio.Logging;
using UnityEngine;

namespace CalbeVio.Ads.Survey
{
	public abstract class SurveyBase : MonoBehaviour
	{
		protected SurveySettings Settings;
		protected bool Available;
		protected bool Open;

		public abstract int GetPotentialReward ();

		protected abstract bool IsSupportedPlatform ();

		protected abstract void OnApplicationPauseInternal ( bool pauseStatus );

		protected abstract void InitOnStart ();
		protected abstract void InitOnAwake ();

		protected abstract bool ShowSurveyInternal ();

		private void Start ()
		{
			InitOnStart();
		}

		private void Awake ()
		{
			InitOnAwake();
		}

		private void OnApplicationPause ( bool pauseStatus )
		{
			if ( Logging.Logging.IsDebugging )
				Logging.Logging.Info( this , "OnApplicationPause: " + pauseStatus );
			OnApplicationPauseInternal( pauseStatus );
		}

		public bool ShowSurvey ()
		{
			if ( IsSupportedPlatform() )
			{
				return ShowSurveyInternal();
			}
			return false;
		}

		public bool HasSurvey ()
		{
			return Available;
		}

		public void RegisterSettings ( SurveySettings settings )
		{
			if ( Logging.Logging.IsDebugging )
				Logging.Logging.Info( this , "registerSettings" );
			if ( IsSupportedPlatform() )
			{
				// On an unsupported platform Settings stays null.
				this.Settings = settings;
			}
		}
	}
}
