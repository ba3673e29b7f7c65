using CalbeVio.Extensions;
using CalbeVio.Logging;
using CalbeVio.Singleton;
using CalbeVio.Text;
using CalbeVio.Text.Crosstales;
using CalbeVio.Threading;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;

namespace CalbeVio.Text.Crosstales
{
	/// <summary>
	/// Filter on the settings' three bad word lists: whole words in any case are flagged, listed
	/// as found, or masked with '*'.
	/// </summary>
	public class TextHandlerCrosstales
	{
        protected TextSettings Settings;

        protected Regex BadWords;

		public TextHandlerCrosstales()
		{
		}

		public bool HasOffensiveWords(string text)
		{
			return BadWords.IsMatch(text);
		}

		public List<string> GetOffensiveWords(string text)
		{
			List<string> words = new List<string>();
			foreach (Match match in BadWords.Matches(text))
			{
				words.Add(match.Value);
			}
			return words;
		}

		public string ReplaceOffensiveWords(string text)
		{
			return BadWords.Replace(text, match => new string('*', match.Length));
		}

		/// <summary>
		/// Stores the settings and loads the three lists, one word a line, from Resources text;
		/// master is not used.
		/// </summary>
		public void Init(MonoBehaviour master, TextSettings settings)
		{
			this.Settings = settings;
			List<string> words = new List<string>();
			CrosstalesSettings lists = settings.CrosstalesSettings;
			foreach (string resource in new string[] { lists.BadWordResourceLTR, lists.BadWordResourceRTL, lists.BadWordResourceGlobal })
			{
				foreach (string word in Resources.Load<TextAsset>(resource).text.Split('\n'))
				{
					if (word.Trim().Length > 0)
					{
						words.Add(Regex.Escape(word.Trim()));
					}
				}
			}
			BadWords = new Regex(@"\b(" + string.Join("|", words) + @")\b", RegexOptions.IgnoreCase);
		}

	}

}
