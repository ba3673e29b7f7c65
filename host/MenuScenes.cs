namespace Host
{
	public static partial class Scenes
	{
		static partial void RegisterMenu()
		{
		}
	}
}
