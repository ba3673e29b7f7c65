using UnityEngine;

namespace Host
{
	/// <summary>
	/// One builder per scene name the code loads: each creates what that scene and its prefabs hold
	/// (the objects, components and references the code looks up or binds), blank where art would be.
	/// </summary>
	public static partial class Scenes
	{
		/// <summary>The scene Unity starts with: the one holding FastLaunch.</summary>
		public const string First = "FastLaunch";

		public static void Register()
		{
			RegisterMenu();
			RegisterLevels();
			RegisterTesters();
		}

		static partial void RegisterMenu();
		static partial void RegisterLevels();
		static partial void RegisterTesters();
	}
}
