using System;
using System.Collections.Generic;

namespace CalbeVio.Network
{
	/// <summary>
	/// Remote settings: the values used until the server has sent its own, the callback that saves
	/// the handler's state, and how many seconds a fetched set stays fresh.
	/// </summary>
	public class ExternalSettingsConfiguration
	{
		public ExternalSettingsConfiguration(Dictionary<string, string> defaultValues, Action<List<List<string>>> onPersist, int refreshIntervalInSeconds)
		{
			DefaultValues = defaultValues;
			OnPersist = onPersist;
			RefreshIntervalInSeconds = refreshIntervalInSeconds;
		}

		public Dictionary<string, string> DefaultValues { get; private set; }
		public Action<List<List<string>>> OnPersist { get; private set; }
		public int RefreshIntervalInSeconds { get; private set; }

		public void InvokePersistRequested(List<List<string>> state)
		{
			if (OnPersist != null)
			{
				OnPersist(state);
			}
		}
	}
}
