/*
 * Pollfish survey component built on SurveyBase. Awake names its GameObject as Pollfish's event
 * target, and Start initializes Pollfish hidden and subscribes to its events. Those events keep
 * Available, Open and the offered survey's parsed details current, raise the opened and closed
 * callbacks, and on completion report a reward computed from the survey price. The back key is
 * routed to Pollfish's quit request.
 */
using CalbeVio.Infrastructure;
using CalbeVio.Logging;
using CalbeVio.Singleton;

namespace CalbeVio.Ads.Survey.Pollfish
{
	public class Pollfish : SurveyBase
	{
		/// <summary>
		/// Parsed details of the survey on offer; null when none is known, which makes
		/// GetPotentialReward return 0.
		/// </summary>
		private SurveyCharacteristics AvailableCharacteristics;

		protected override void InitOnStart ()
		{
			if ( Logging.Logging.IsDebugging )
				Logging.Logging.Info( this , "InitOnStart" );
			if ( IsSupportedPlatform() )
			{
				InitPollfish();

				global::Pollfish.surveyNotAvailableEvent += surveyNotAvailable;
				global::Pollfish.surveyReceivedEvent += surveyReceived;
				global::Pollfish.surveyCompletedEvent += surveyCompleted;
				global::Pollfish.surveyClosedEvent += surveyClosed;
				global::Pollfish.surveyOpenedEvent += surveyOpened;
				global::Pollfish.shouldQuitEvent += shouldQuit;
			}
		}

		protected override void InitOnAwake ()
		{
			var objectName = gameObject.name;
			if ( Logging.Logging.IsDebugging )
				Logging.Logging.Log( this , "InitOnAwake: " + objectName );
			// Runs in Awake, before Start's init, so Pollfish's events are sent to this object's
			// name.
			global::Pollfish.SetEventObjectPollfish( objectName );
		}

		private void InitPollfish ()
		{
			// Resets local state before a fresh init so that availability left over from an
			// earlier survey is not kept.
			Open = false;
			Available = false;
			AvailableCharacteristics = null;
			global::Pollfish.PollfishInitFunction( 3 , 10 , Settings.PollfishSettings.GetDeveloperKey() , Logging.Logging.IsDebugging , true );
			global::Pollfish.HidePollfish();
		}

		protected override bool ShowSurveyInternal ()
		{
			if ( Logging.Logging.IsDebugging )
				Logging.Logging.Log( this , "ShowSurveyInternal: " + Available );
			if ( IsSupportedPlatform() && Available )
			{
				global::Pollfish.ShowPollfish();
				return true;
			}
			return false;
		}

		protected override void OnApplicationPauseInternal ( bool pauseStatus )
		{
			if ( Logging.Logging.IsDebugging )
				Logging.Logging.Log( this , "OnApplicationPauseInternal: " + pauseStatus );
			// Reinitializes only when idle, so a survey that is open or already received is kept.
			if ( IsSupportedPlatform() && !pauseStatus && !Open && !Available )
			{
				InitPollfish();
			}
		}

		protected override bool IsSupportedPlatform ()
		{
			var isSupportedPlatform = PollfishSingleton.Instance.IsSupportedPlatformOrEditor();
			return isSupportedPlatform;
		}

		private void shouldQuit ()
		{
			if ( Logging.Logging.IsDebugging )
				Logging.Logging.Log( this , "shouldQuit" );
			BackKeyHandler.Instance.InvokeApplicationBackKeyHandler();
		}

		private void surveyNotAvailable ()
		{
			if ( Logging.Logging.IsDebugging )
				Logging.Logging.Log( this , "surveyNotAvailable" );
			Available = false;
			AvailableCharacteristics = null;
		}

		private void surveyClosed ()
		{
			if ( Logging.Logging.IsDebugging )
				Logging.Logging.Log( this , "surveyClosed" );
			// A close while Open is false is only logged, so the closed callback fires once per
			// opened survey.
			if ( Open )
			{
				Settings.InvokeSurveyClosed();
				Open = false;
			}
			else
			{
				if ( Logging.Logging.IsDebugging )
					Logging.Logging.Log( this , "surveyClosed must have been called on init" );
			}
		}

		private void surveyOpened ()
		{
			if ( Logging.Logging.IsDebugging )
				Logging.Logging.Log( this , "surveyOpened" );
			Settings.InvokeSurveyOpened();
			Open = true;
		}

		private void surveyReceived ( string shortSurveyAndSurveyPrice )
		{
			var characteristics = SurveyCharacteristics.parse( shortSurveyAndSurveyPrice );
			if ( Logging.Logging.IsDebugging )
				Logging.Logging.Log( this , "surveyReceived (" + shortSurveyAndSurveyPrice + "):" + ( characteristics == null ? "null" : ( characteristics.ShortSurvey + "/" + characteristics.Price ) ) );
			AvailableCharacteristics = characteristics;
			// An unparseable payload clears the characteristics but leaves Available as it was.
			if ( characteristics != null )
			{
				Available = true;
			}
		}

		private void surveyCompleted ( string shortSurveyAndSurveyPrice )
		{
			var characteristics = SurveyCharacteristics.parse( shortSurveyAndSurveyPrice );
			if ( Logging.Logging.IsDebugging )
				Logging.Logging.Log( this , "surveyCompleted: " + ( characteristics == null ? "null" : ( characteristics.ShortSurvey + "/" + characteristics.Price ) ) );
			if ( Settings.OnSurveyFinished != null )
			{
				// The reward is computed before the characteristics are cleared below. For
				// example, price 50 with multiplier 0.5 and cap 100 reports 25.
				Settings.OnSurveyFinished( GetPotentialReward() );
			}
			AvailableCharacteristics = null;
			Available = false;
		}

		public override int GetPotentialReward ()
		{
			if ( AvailableCharacteristics == null )
				return 0;
			var potentialReward = Settings.PollfishSettings.GetReward( AvailableCharacteristics.Price );
			return potentialReward;
		}

		public bool BackKeyPressed ()
		{
			global::Pollfish.ShouldQuit();
			return true;
		}
	}
}
