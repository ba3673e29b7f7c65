namespace CalbeVio.Network
{
	using Logging = CalbeVio.Logging.Logging;

	/// <summary>
	/// Server, protocol and application for every request; Init hands them to the NetworkHandler
	/// once. The external settings configuration may be null, and then there are no remote settings.
	/// </summary>
	public class NetworkSettings
	{
		protected bool Initialized;

		public NetworkSettings(ApplicationConfiguration applicationConfiguration, ExternalSettingsConfiguration externalSettingsConfiguration, Servers server, Protocols protocol)
		{
			if (Logging.IsDebugging) Logging.Info(this, "ctor");

			ApplicationConfiguration = applicationConfiguration;
			ExternalSettingsConfiguration = externalSettingsConfiguration;
			Server = server;
			Protocol = protocol;
		}

		public ApplicationConfiguration ApplicationConfiguration { get; protected set; }
		public ExternalSettingsConfiguration ExternalSettingsConfiguration { get; protected set; }
		public Servers Server { get; protected set; }
		public Protocols Protocol { get; protected set; }

		public void Init()
		{
			if (!Initialized)
			{
				Initialized = true;
				GetNetwork().RegisterSettings(this);
			}
		}

		public NetworkHandler GetNetwork()
		{
			return NetworkHandler.Instance;
		}
	}
}
