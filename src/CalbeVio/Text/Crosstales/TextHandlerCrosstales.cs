using CalbeVio.Extensions;
using CalbeVio.Logging;
using CalbeVio.Singleton;
using CalbeVio.Text;
using CalbeVio.Text.Crosstales;
using CalbeVio.Threading;
using System.Collections.Generic;
using UnityEngine;

namespace CalbeVio.Text.Crosstales
{
	/// <summary>
	/// Filter that finds nothing: no words flagged, an empty list returned, text handed back
	/// unchanged.
	/// </summary>
	public class TextHandlerCrosstales
	{
        /// <summary>
        /// One shared list is returned to every caller, so a caller adding to it changes later
        /// results.
        /// </summary>
        private static List<string> EMPTY_LIST = new List<string>(0);

        protected TextSettings Settings;

		public TextHandlerCrosstales()
		{
		}

		public bool HasOffensiveWords(string text)
		{
			return false;
		}

		public List<string> GetOffensiveWords(string text)
		{
			return EMPTY_LIST;
		}

		public string ReplaceOffensiveWords(string text)
		{
			return text;
		}

		/// <summary>
		/// Only stores the settings; master is not used.
		/// </summary>
		public void Init(MonoBehaviour master, TextSettings settings)
		{
			this.Settings = settings;
		}

	}

}
