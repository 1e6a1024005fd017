// Stand-ins for UnityEngine's static services: Time, Application, Input, Screen, SystemInfo,
// RenderSettings, Debug and LayerMask, with the enums KeyCode and SystemLanguage.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Time
	{
		internal const float unscaledDelta = 1f / 60f;
		internal static float delta;
		internal static float fixedPending;
		internal static bool inFixed;

		public static float time { get; internal set; }
		public static float realtimeSinceStartup { get; internal set; }
		public static int frameCount { get; internal set; }
		public static float timeScale { get; set; } = 1f;
		public static float fixedDeltaTime { get { return 0.02f; } }
		public static float deltaTime { get { return inFixed ? fixedDeltaTime : delta; } }
	}

	public enum SystemLanguage
	{
		English
	}

	public static class Application
	{
		public static int targetFrameRate { get; set; }
		public static string persistentDataPath { get; internal set; }
		public static SystemLanguage systemLanguage { get { return SystemLanguage.English; } }
		public static int loadedLevel { get; internal set; }
		public static int levelCount { get { return Engine.levels.Count; } }

		public static void LoadLevel(int index)
		{
			Engine.levelToLoad = index;
		}

		public static void Quit()
		{
			Engine.quitRequested = true;
		}
	}

	public enum KeyCode
	{
		None,
		Space,
		Escape
	}

	public static class Input
	{
		static HashSet<KeyCode> held = new HashSet<KeyCode>();
		static HashSet<KeyCode> pressed = new HashSet<KeyCode>();
		static HashSet<KeyCode> released = new HashSet<KeyCode>();
		static HashSet<KeyCode> down = new HashSet<KeyCode>();
		static HashSet<KeyCode> up = new HashSet<KeyCode>();

		public static Vector3 mousePosition { get; internal set; }

		public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return up.Contains(key); }

		internal static void SetKey(KeyCode key, bool isDown)
		{
			if (isDown && held.Add(key))
				pressed.Add(key);
			else if (!isDown && held.Remove(key))
				released.Add(key);
		}

		internal static void NextFrame()
		{
			down = pressed;
			up = released;
			pressed = new HashSet<KeyCode>();
			released = new HashSet<KeyCode>();
		}
	}

	public static class Screen
	{
		public static int width { get { return 640; } }
		public static int height { get { return 1136; } }
	}

	public static class SystemInfo
	{
		public static string operatingSystem { get { return Environment.OSVersion.ToString(); } }
	}

	public static class RenderSettings
	{
		public static float fogEndDistance { get; set; } = 300f;
	}

	public static class Debug
	{
		public static void LogError(object message)
		{
			Console.Error.WriteLine("[error] " + message);
		}
	}

	public struct LayerMask
	{
		static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "Blob", "HitCollider" };

		public static int NameToLayer(string layerName)
		{
			return Array.IndexOf(names, layerName);
		}
	}
}
