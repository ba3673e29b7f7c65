/*
 * Keeps a singleton pair of language definitions, current and default, built from registered
 * settings, and looks strings up in the current language first, then the default. Settings arrive
 * through RegisterSettings, which LocalisationSettings.Init calls, or from Start when the Settings
 * field is already set.
 */
using CalbeVio.Target;
using CalbeVio.Singleton;
using CalbeVio.Logging;
using UnityEngine;

namespace CalbeVio.Localisation
{
	public class LocalisationHandler : Singleton<LocalisationHandler>
	{
		protected LocalisationSettings Settings;
		
		protected LanguageDefinitions DefaultDefinitions;
		protected LanguageDefinitions CurrentDefinitions;
		
		public LocalisationHandler()
		{
		}
		
		private void Start()
		{
			InitOnStart();
			if(Settings != null)
			{
				RegisterSettings(Settings);
			}
		}
		
		protected void InitOnStart()
		{
			if(Logging.Logging.IsDebugging) {Logging.Logging.Info(this, "InitOnStart" ) ; }
		}
		
		public void RegisterSettings(LocalisationSettings settings)
		{
			if(Logging.Logging.IsDebugging) {Logging.Logging.Info(this, "RegisterSettings" ) ; }
			Settings = settings;

			// Definitions are rebuilt only when missing or when the language changed, so
			// registering the same languages again keeps the existing objects.
			if(DefaultDefinitions == null || DefaultDefinitions.Language != Settings.DefaultLanguage)
			{
				DefaultDefinitions = new LanguageDefinitions(Settings.DefaultLanguage);
			}

			if(CurrentDefinitions == null || CurrentDefinitions.Language != Settings.CurrentLanguage)
			{
				// With matching languages both fields share one object, so a failed current lookup
				// repeats the same search in the default.
				if(Settings.DefaultLanguage == Settings.CurrentLanguage)
				{
					CurrentDefinitions = DefaultDefinitions;
				}
				else
				{
					CurrentDefinitions = new LanguageDefinitions(Settings.CurrentLanguage);
				}
			}
		}

		/// <summary>
		/// RegisterSettings must run first, since both definitions start null. A key found in
		/// neither comes back as the key itself in the editor and as an empty string elsewhere.
		/// </summary>
		public string GetString(string key, params object[] parameters)
		{
			string res = CurrentDefinitions.GetString(key, parameters);
			
			if(res == null)
			{
				res = DefaultDefinitions.GetString(key, parameters);
			}
			
			if(res == null)
			{
				if(BuildTarget.IsEditor())
				{
					res = key;
				}
				else
				{
					res = string.Empty;
				}
			}

			return res;
		}
		
		public bool IsChinese()
		{
			return Application.systemLanguage == SystemLanguage.Chinese;
		}

	}//class
}//ns
