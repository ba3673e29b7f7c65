/*
 * A test screen for the offensive-word filter. It runs the has, get, replace and aware-string
 * checks on one fixed sentence and logs each result, and a toggle chooses whether they run
 * asynchronously. Settings is static, so setup happens only for the first instance and later ones
 * reuse it.
 */
using CalbeVio.Extensions;
using CalbeVio.Infrastructure;
using CalbeVio.Logging;
using CalbeVio.Singleton;
using CalbeVio.Tanks;
using CalbeVio.Text;
using System.Collections.Generic;
using UnityEngine;

namespace CalbeVio.Tests
{

	public class TextTester : MonoBehaviour
	{

		/// <summary>
		/// Static, so it outlives this instance; Start sets it only while it is null.
		/// </summary>
		private static TextSettings Settings;
		/// <summary>
		/// Updated by the toggle in OnGUI on each GUI event and passed to every check.
		/// </summary>
		private bool Async;

		void Start()
		{
			if (Settings == null)
			{
				if (Logging.Logging.IsDebugging)
				{
					Logging.Logging.Log(this, "Start");
				}
				Settings = Helper.GetTextSettings();
				if (BackKeyHandler.Instance.GetDelegateCount() == 0)
				{
					BackKeyHandler.Instance.PushDelegate(() => {
						Application.Quit();
					});
				}
			}
		}

		void get(string text)
		{
			Settings.GetText().GetOffensiveWords(text, (List<string> obj) =>
			{
				string words = string.Empty;
				// Builds text like "a, b, " with a trailing separator; an empty list gives an
				// empty string.
				foreach (string word in obj)
				{
					words += word + ", ";
				}
				if (Logging.Logging.IsDebugging)
				{
					Logging.Logging.Log(this, "get (" + text + "):" + words);
				}
			}, this.Async);
		}

		void awareString(string text)
		{
			// The object is not kept; its callback receives it once the replacement has run.
			OffensiveWordsAwareString result = new OffensiveWordsAwareString(text, (OffensiveWordsAwareString obj) => {
				if (Logging.Logging.IsDebugging)
				{
					Logging.Logging.Log(this, "awareString (" + text + "):" + obj.OriginalString + "/" + obj.ResultString + "/" + obj.IsChanged());
				}
			}, Settings, Async);
		}

		void has(string text)
		{
			Settings.GetText().HasOffensiveWords(text, (bool obj) =>
			{
				if (Logging.Logging.IsDebugging)
				{
					Logging.Logging.Log(this, "has (" + text + "):" + obj);
				}
			}, this.Async);
		}

		void replace(string text)
		{
			Settings.GetText().ReplaceOffensiveWords(text, (string obj) =>
			{
				if (Logging.Logging.IsDebugging)
				{
					Logging.Logging.Log(this, "get (" + text + "):" + obj);
				}
			}, this.Async);
		}

		void OnGUI()
		{
			if (GUI.Button(new Rect(10, 10, 200, 50), "Has"))
			{
				this.has("a spastic hardcore man");
			}
            if (GUI.Button(new Rect(10, 70, 200, 50), "Get"))
			{
                this.get("a spastic hardcore man");
			}
            if (GUI.Button(new Rect(10, 130, 200, 50), "Replace"))
			{
                this.replace("a spastic hardcore man");
			}

            if (GUI.Button(new Rect(10, 190, 200, 50), "AwareString"))
			{
                this.awareString("a spastic hardcore man");
			}
			// GUI.Toggle returns the new state, so assigning it back is what keeps the toggle's
			// value between events.
			this.Async = GUI.Toggle(new Rect(10, 400, 200, 50), this.Async, "Async");

            if (GUI.Button(new Rect(250, 10, 400, 50), "Multiplayer scene"))
			{
				Application.LoadLevel("MultiplayerTest");
			}
		}
	}

}
