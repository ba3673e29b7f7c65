/*
 * A singleton front for the offensive-word checks. RegisterSettings builds a fresh
 * TextHandlerCrosstales from the settings. Each of the three public methods picks the matching
 * check from it and passes the result to a callback, either inside ThreadingHandler.ExecuteAsync
 * or at once on the calling thread. RegisterSettings must run before any check, since each check
 * is taken from Crosstales, which is unset until then.
 */
using CalbeVio.Extensions;
using CalbeVio.Logging;
using CalbeVio.Singleton;
using CalbeVio.Text;
using CalbeVio.Text.Crosstales;
using CalbeVio.Threading;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace CalbeVio.Text
{
	public class TextHandler : Singleton<TextHandler>
	{
        protected TextSettings Settings;

        protected TextHandlerCrosstales Crosstales;

		void Start()
		{
			this.InitOnStart();
			// Start re-registers only when settings were stored before it ran, which builds a new
			// filter from them.
			if (this.Settings != null)
			{
				this.RegisterSettings(this.Settings);
			}
		}

		protected void InitOnStart()
		{
			if (Logging.Logging.IsDebugging)
			{
				Logging.Logging.Info(this, "InitOnStart");
			}
		}

		public void RegisterSettings(TextSettings settings)
		{
			if (Logging.Logging.IsDebugging)
			{
				Logging.Logging.Info(this, "RegisterSettings");
			}
			this.Settings = settings;
			// Each call replaces the filter and loads all word lists again.
			this.Crosstales = new TextHandlerCrosstales();
			this.Crosstales.Init(this, settings);
		}

		public void HasOffensiveWords(string text, Action<bool> callback, bool asynchronous = true)
		{
			// The check is taken before going async, so a later RegisterSettings does not change a
			// request that is already queued.
			Func<string, bool> function = this.GetCodeHasOffensiveWords();
			if (asynchronous)
			{
                ThreadingHandler.Instance.ExecuteAsync(() => {
                    callback(function(text));
                });
			}
			else
			{
				// In synchronous mode the callback has run by the time this method returns.
				callback(function(text));
			}
		}

		/// <summary>
		/// Each call gets a new list of the words found.
		/// </summary>
		public void GetOffensiveWords(string text, Action<List<string>> callback, bool asynchronous = true)
		{
			Func<string, List<string>> function = this.GetCodeGetOffensiveWords();
			if (asynchronous)
			{
                ThreadingHandler.Instance.ExecuteAsync(() => {
                    callback(function(text));
                });
            }
            else
            {
				callback(function(text));
			}
		}

		/// <summary>
		/// Masks each offensive word, so IsChanged on an OffensiveWordsAwareString is true only
		/// for a text that has one.
		/// </summary>
		public void ReplaceOffensiveWords(string text, Action<string> callback, bool asynchronous = true)
		{
			Func<string, string> function = this.GetCodeReplaceOffensiveWords();
			if (asynchronous)
			{
                ThreadingHandler.Instance.ExecuteAsync(() => {
                    callback(function(text));
                });
            }
            else
            {
                callback(function(text));
            }
		}

		/// <summary>
		/// Each GetCode method picks the check to run: the Crosstales handler's, built with the
		/// registered settings.
		/// </summary>
		private Func<string, bool> GetCodeHasOffensiveWords()
		{
			return Crosstales.HasOffensiveWords;
        }

        private Func<string, List<string>> GetCodeGetOffensiveWords()
		{
			return Crosstales.GetOffensiveWords;
        }

		private Func<string, string> GetCodeReplaceOffensiveWords()
		{
			return Crosstales.ReplaceOffensiveWords;
		}

    }
}
