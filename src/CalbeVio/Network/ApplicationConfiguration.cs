namespace CalbeVio.Network
{
	/// <summary>
	/// The application as the server knows it: its name (part of the request paths), the key that
	/// signs global calls and the secret that signs calls for this application.
	/// </summary>
	public class ApplicationConfiguration
	{
		public ApplicationConfiguration(string appName, string appKey, string appSecret)
		{
			AppName = appName;
			GlobalSecret = appKey;
			AppSecret = appSecret;
		}

		public string AppName { get; private set; }
		public string GlobalSecret { get; private set; }
		public string AppSecret { get; private set; }
	}
}
