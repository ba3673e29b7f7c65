using System.Collections.Generic;
using UnityEngine;

namespace CalbeVio.Localisation
{
	/// <summary>
	/// The texts of one language, read from the Resources text file named after the language
	/// (one "key=text" per line; {0}, {1}… take the format arguments). A language without a file
	/// has no texts, so every lookup returns null.
	/// </summary>
	public class LanguageDefinitions
	{
		public SystemLanguage Language { get; private set; }

		protected Dictionary<string, string> Texts = new Dictionary<string, string>();

		public LanguageDefinitions(SystemLanguage language)
		{
			Language = language;
			TextAsset asset = Resources.Load<TextAsset>(language.ToString());
			if(asset != null)
			{
				foreach(string line in asset.text.Split('\n'))
				{
					int separator = line.IndexOf('=');
					if(separator > 0)
					{
						Texts[line.Substring(0, separator)] = line.Substring(separator + 1).TrimEnd('\r');
					}
				}
			}
		}

		/// <summary>
		/// Null for an unknown key.
		/// </summary>
		public string GetString(string key, params object[] parameters)
		{
			string text;
			if(!Texts.TryGetValue(key, out text))
			{
				return null;
			}
			return parameters == null || parameters.Length == 0 ? text : string.Format(text, parameters);
		}
	}//class
}//ns
