namespace CalbeVio.Billing
{
	/// <summary>
	/// Holds the Unibill configuration (JSON) that Unibill loads instead of its resource file; it
	/// must be set before Unibiller.Initialise.
	/// </summary>
	public static class MyDummyLoader
	{
		public static string Config;
	}
}
