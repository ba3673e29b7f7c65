/*
 * Holds the default and current language and registers itself with the LocalisationHandler
 * singleton on the first Init call only.
 */
using CalbeVio.Logging;
using CalbeVio.Singleton;
using UnityEngine;

namespace CalbeVio.Localisation
{
	public class LocalisationSettings
	{
		public SystemLanguage DefaultLanguage { get; private set; }
		public SystemLanguage CurrentLanguage { get; private set; }

		protected bool Initialized;

		public LocalisationSettings(SystemLanguage defaultLanguage =  SystemLanguage.English, SystemLanguage? currentLanguage = null)
		{
			if(Logging.Logging.IsDebugging) {Logging.Logging.Info(this, "ctor" ) ; }
			DefaultLanguage = defaultLanguage;
			// A null current language means the device language, so new LocalisationSettings()
			// gives English plus the system language.
			CurrentLanguage = currentLanguage ?? Application.systemLanguage;
		}
		
		public void Init()
		{
			if(!Initialized)
			{
				// Set before registering, so an Init call made during registration does nothing.
				Initialized = true;
				GetLocalisation().RegisterSettings(this);
			}
		}
		
		public LocalisationHandler GetLocalisation()
		{
			return LocalisationHandler.Instance;
		}
	}
}
