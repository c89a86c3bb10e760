// Stand-in for Unity's Time, Input, Touch, Screen, Resolution, Application and Debug: the clock, input and
// platform facts come from StandIn.Engine (simulated time, one-frame input set by the host).
using System;
using System.Collections.Generic;
using StandIn;

namespace UnityEngine
{
	public static class Time
	{
		public static float time { get { return (float)Engine.now; } }
		public static float deltaTime { get { return Engine.FrameSeconds; } }
		/// <summary>
		/// Fixed at 1 and read-only, unlike Unity, where timeScale can be set.
		/// </summary>
		public static float timeScale { get { return 1; } }
		public static int frameCount { get; internal set; }
	}

	public static class Input
	{
		internal static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
		internal static bool mouse;
		public static Vector3 mousePosition { get; internal set; }
		public static bool GetKeyDown(KeyCode key) { return keys.Contains(key); }
		public static bool GetKeyDown(string name)
		{
			KeyCode k;
			if (name.Length == 1 && char.IsDigit(name[0])) k = KeyCode.Alpha0 + (name[0] - '0');
			else if (name.Length == 0 || !char.IsLetter(name[0]) || !Enum.TryParse(name, true, out k)) throw new ArgumentException("Input Key named: " + name + " is unknown");
			return keys.Contains(k);
		}
		/// <summary>
		/// Only button 0 is ever down here; Unity also reports buttons 1 and 2.
		/// </summary>
		public static bool GetMouseButtonDown(int button) { return button == 0 && mouse; }
		public static int touchCount { get { return 0; } }
		public static Touch[] touches { get { return new Touch[0]; } }
		public static Touch GetTouch(int index) { return touches[index]; }
		internal static void Clear() { keys.Clear(); mouse = false; }
	}

	public struct Touch
	{
		public Vector2 position { get; internal set; }
		public TouchPhase phase { get; internal set; }
	}

	public static class Screen
	{
		/// <summary>
		/// Fixed size that SetResolution does not change, unlike Unity.
		/// </summary>
		public static int width { get { return 1000; } }
		public static int height { get { return 600; } }
		public static Resolution currentResolution { get { return new Resolution { width = width, height = height }; } }
		// The player keeps the window mode in its PlayerPrefs and starts in it again.
		const string FullscreenKey = "Screenmanager Is Fullscreen mode";
		static bool? full;
		public static bool fullScreen { get { return full ??= PlayerPrefs.GetInt(FullscreenKey, 0) == 1; } }
		public static int sleepTimeout { get; set; }
		public static void SetResolution(int width, int height, bool fullscreen)
		{
			full = fullscreen;
			PlayerPrefs.SetInt(FullscreenKey, fullscreen ? 1 : 0);
		}
	}

	public struct Resolution
	{
		public int width { get; internal set; }
		public int height { get; internal set; }
	}

	public static class Application
	{
		public static RuntimePlatform platform { get { return Engine.Platform; } }
		public static float GetStreamProgressForLevel(int levelIndex) { return 1; }
		public static int targetFrameRate { get; set; } = -1;
		// Deferred to the end of the frame.
		public static void LoadLevel(string name) { Engine.Load(name, false); }
		public static void LoadLevelAdditive(string name) { Engine.Load(name, true); }
		public static void OpenURL(string url) { Console.WriteLine("open url: " + url); }
	}

	public static class Debug
	{
		static readonly bool log = Environment.GetEnvironmentVariable("ENGINE_LOG") == "1";
		/// <summary>
		/// Prints only when ENGINE_LOG is 1, unlike Unity, which always logs.
		/// </summary>
		public static void Log(object message) { if (log) Console.WriteLine(message); }
		public static void LogError(object message) { Console.Error.WriteLine(message); }
	}
}
