using CalbeVio.Extensions;
using CalbeVio.Logging;
using CalbeVio.Singleton;
using CalbeVio.Text;
using CalbeVio.Threading;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace CalbeVio.Text
{
	/// <summary>
	/// Singleton that runs the offensive word checks either at once or on a worker thread.
	/// </summary>
	public class TextHandler : Singleton<TextHandler>
	{
        private static List<string> EMPTY_LIST = new List<string>(0);

        protected TextSettings Settings;

		void Start()
		{
			this.InitOnStart();
			// Settings are only re-registered if some were set before Start ran.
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
		}

		/// <summary>
		/// Synchronous calls invoke the callback before returning; asynchronous ones hand it to
		/// ThreadingHandler, so the callback may run off the main thread.
		/// </summary>
		public void HasOffensiveWords(string text, Action<bool> callback, bool asynchronous = true)
		{
			// The function is taken before the branch, so both paths use the same check.
			Func<string, bool> function = this.GetCodeHasOffensiveWords();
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
		/// Every caller gets the same shared empty list instance.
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
		/// Currently returns the text unchanged, so IsChanged on an OffensiveWordsAwareString is
		/// false.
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
		/// Each GetCode method picks the check to run; all three now return the dummy versions
		/// below.
		/// </summary>
		private Func<string, bool> GetCodeHasOffensiveWords()
		{
			return DummyHasOffensiveWords;
        }

        private Func<string, List<string>> GetCodeGetOffensiveWords()
		{
			return DummyGetOffensiveWords;
        }

		private Func<string, string> GetCodeReplaceOffensiveWords()
		{
			return DummyReplaceOffensiveWords;
		}

		/// <summary>
		/// Placeholder checks: nothing is flagged, an empty list is returned and text is unchanged.
		/// </summary>
		private static bool DummyHasOffensiveWords(string text)
		{
			return false;
        }

        private static List<string> DummyGetOffensiveWords(string text)
		{
			return EMPTY_LIST;
        }

		private static string DummyReplaceOffensiveWords(string text)
		{
			return text;
		}

    }
}
