using System;
using System.Collections.Generic;

using CalbeVio.Network.Request;

namespace CalbeVio.Network
{
	using Logging = CalbeVio.Logging.Logging;

	/// <summary>
	/// Settings the server can change: a value the server sent wins over the default. The values are
	/// fetched again when the last fetch is older than the refresh interval, checked whenever a value
	/// is read or a state is injected; the answer is used from then on, and the state is handed to
	/// the configuration's persist callback. The state is three lists: keys, values, and the time
	/// of the last fetch in seconds since 1970.
	/// </summary>
	public class ExternalSettingsHandler
	{
		private NetworkSettings Settings;
		private Dictionary<string, string> Values;
		private long LastRefresh;
		private bool Refreshing;

		public ExternalSettingsHandler(NetworkSettings settings)
		{
			Settings = settings;
			Values = new Dictionary<string, string>();
			LastRefresh = 0;
			Refreshing = false;
		}

		protected ExternalSettingsConfiguration Configuration
		{
			get { return Settings.ExternalSettingsConfiguration; }
		}

		/// <summary>
		/// Null for a key that neither the server nor the defaults know.
		/// </summary>
		public string GetString(string key)
		{
			RefreshIfRequired();
			string value;
			if (Values.TryGetValue(key, out value) || Configuration.DefaultValues.TryGetValue(key, out value))
			{
				return value;
			}
			return null;
		}

		/// <summary>
		/// 0 for an unknown key or a value that is no number.
		/// </summary>
		public int GetInt(string key)
		{
			int value;
			int.TryParse(GetString(key), out value);
			return value;
		}

		/// <summary>
		/// Only "1" is true.
		/// </summary>
		public bool GetBool(string key)
		{
			return "1".Equals(GetString(key));
		}

		/// <summary>
		/// A null state changes nothing.
		/// </summary>
		public void InjectPersistentState(List<List<string>> state)
		{
			if (state != null)
			{
				Dictionary<string, string> values = new Dictionary<string, string>();
				for (int i = 0; i < state[0].Count; i++)
				{
					values[state[0][i]] = state[1][i];
				}
				Values = values;
				long.TryParse(state[2][0], out LastRefresh);
			}
			RefreshIfRequired();
		}

		private void ExtractState(out List<List<string>> state)
		{
			state = new List<List<string>>() {
				new List<string>(Values.Keys), new List<string>(Values.Values), new List<string>() { "" + LastRefresh }
			};
		}

		private static long Now()
		{
			return (long)(DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalSeconds;
		}

		private void RefreshIfRequired()
		{
			if (Refreshing || Now() - LastRefresh < Configuration.RefreshIntervalInSeconds)
			{
				return;
			}
			Refreshing = true;
			new ExternalSettingsRequest(Settings).Send(response => {
				Refreshing = false;
				if (response.HasError())
				{
					if (Logging.IsDebugging) Logging.Log(this, "refresh error: " + response.Error.Code + " / " + response.Error.Message);
					return;
				}
				Values = response.Values;
				LastRefresh = Now();
				List<List<string>> state;
				ExtractState(out state);
				Configuration.InvokePersistRequested(state);
			});
		}
	}
}
