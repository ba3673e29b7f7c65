// Stand-in for the Unity engine: the calls through which a host (or a test) drives it.
using System;
using System.Collections.Generic;
namespace UnityEngine {
public static partial class EngineDriver {
  // every object destroyed, scenes, resources, WWW handlers, inputs, time and settings back to their defaults
  public static void Reset() {}
  public static void RegisterScene(string name, Action build) {}
  // scene names in build order, for Application.LoadLevel(int)
  public static void SetBuildScenes(params string[] names) {}
  public static void RegisterResource(string path, Object asset) {}
  // handler(url, postData or null, headers or null) returns the response text; an exception becomes WWW.error
  public static void RegisterWwwHandler(string hostName, Func<string, byte[], Dictionary<string, string>, string> handler) {}
  public static void Step() {}
  public static void RunFrames(int count) {}
  public static void RunSeconds(float seconds) {}
  // GUI.Button(rect, label) answers true for this label in the next frame's OnGUI
  public static void PressGuiButton(string label) {}
  public static void SetKey(KeyCode key, bool down) {}
  public static void SetAxis(string axisName, float value) {}
  public static void SetTouches(params Touch[] touches) {}
  public static void SetMouseButton(int button, bool down) {}
  public static RuntimePlatform Platform { get; set; }
  public static SystemLanguage SystemLanguage { get; set; }
  public static string PersistentDataPath { get; set; }
  public static bool IsDebugBuild { get; set; }
  public static void SetScreen(int width, int height) {}
  public static float FixedDeltaTime { get; set; }
  public static bool QuitRequested { get; }
  public static string LastOpenedUrl { get; }
  // texts GUI.Label/GUI.Button drew in the last frame, and of active UI.Text components
  public static List<string> DrawnTexts { get; }
  // sends a Unity message by name to every enabled MonoBehaviour on target that implements it (any access, most-derived; a parameterless form too)
  internal static void SendMessage(GameObject target, string methodName, object argument) {}
}
public enum KeyCode { None = 0, Escape = 27 }
}
