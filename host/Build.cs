using System;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
	/// <summary>What the scene builders share: objects with components, UI pieces, prefabs kept as assets.</summary>
	public static class Build
	{
		public static GameObject Object(string name, Transform parent = null, params Type[] components)
		{
			var go = new GameObject(name);
			if (parent != null) go.transform.SetParent(parent, false);
			foreach (Type t in components) go.AddComponent(t);
			return go;
		}

		public static T Add<T>(string name, Transform parent = null) where T : Component
		{
			return Object(name, parent).AddComponent<T>();
		}

		/// <summary>The object becomes an asset like a prefab: out of the scene, alive across loads.</summary>
		public static T Prefab<T>(T asset) where T : UnityEngine.Object
		{
			EngineDriver.RegisterResource("prefabs/" + asset.name + "#" + asset.GetHashCode(), asset);
			return asset;
		}

		public static Text Text(string name, Transform parent, string text = "")
		{
			Text t = Add<Text>(name, parent);
			t.text = text;
			return t;
		}

		/// <summary>A button with its label as a child Text.</summary>
		public static Button Button(string name, Transform parent, string label = "")
		{
			Button b = Add<Button>(name, parent);
			Text(name + "Label", b.transform, label);
			return b;
		}
	}
}
