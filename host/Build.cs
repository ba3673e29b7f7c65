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

		/// <summary>An inactive root: its components wake when it is activated, after their references are set.</summary>
		public static GameObject Inactive(string name)
		{
			var go = new GameObject(name);
			go.SetActive(false);
			return go;
		}

		/// <summary>A UI object: a RectTransform in place of its Transform, then the components.</summary>
		public static GameObject UI(string name, Transform parent, params Type[] components)
		{
			GameObject go = Object(name, parent);
			go.AddComponent<RectTransform>();
			foreach (Type t in components) go.AddComponent(t);
			return go;
		}

		public static T Add<T>(string name, Transform parent = null) where T : Component
		{
			return Object(name, parent).AddComponent<T>();
		}

		/// <summary>
		/// The object becomes an asset like a prefab: out of the scene, alive across loads, active so
		/// that its copies wake (build it inactive, then hand it here).
		/// </summary>
		public static T Prefab<T>(T asset, string path = null) where T : UnityEngine.Object
		{
			EngineDriver.RegisterResource(path ?? "prefabs/" + asset.name + "#" + asset.GetHashCode(), asset);
			GameObject go = asset as GameObject ?? (asset as Component)?.gameObject;
			if (go != null) go.SetActive(true);
			return asset;
		}

		/// <summary>Named clips of a second each on the object's legacy Animation.</summary>
		public static Animation Clips(GameObject go, params string[] names)
		{
			Animation animation = go.GetComponent<Animation>() ?? go.AddComponent<Animation>();
			foreach (string name in names) animation.AddClip(new AnimationClip { length = 1f }, name);
			return animation;
		}

		public static Text Text(string name, Transform parent, string text = "")
		{
			Text t = UI(name, parent).AddComponent<Text>();
			t.text = text;
			return t;
		}

		/// <summary>The label Build.Button gave the button, found also while it is inactive.</summary>
		public static Text Label(Button button)
		{
			return button.transform.GetChild(0).GetComponent<Text>();
		}

		/// <summary>A button with its label as a child Text.</summary>
		public static Button Button(string name, Transform parent, string label = "")
		{
			Button b = UI(name, parent).AddComponent<Button>();
			Text(name + "Label", b.transform, label);
			return b;
		}
	}
}
