/*
 * Turns the server and protocol enums into the host and scheme text that GetBaseUrl joins with
 * ://.
 */
namespace CalbeVio.Network
{
	public static class ServersMethods
	{
		private static string Test = "test.studio-backend.example";
		private static string OwnServer = "api.studio-backend.example";
		private static string GoogleServer = "cloud.studio-backend.example";

		public static string AsString(this Servers address)
		{
			switch (address)
			{
				case Servers.Google:
					return GoogleServer;
				case Servers.Test:
					return Test;
				case Servers.Own:
				// Own and any value outside the listed cases map to the own host.
				default:
					return OwnServer;
			}
		}

		public static string AsString(this Protocols protocol)
		{
			// Anything but Https, undefined values included, yields http.
			return protocol == Protocols.Https ? "https" : "http";
		}
	}
}
