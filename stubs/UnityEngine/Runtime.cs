// Stand-in for Unity's runtime services on an Android phone of 640 x 960: Time, Input (touches, mouse
// button, keys), Screen, Application, Debug, Random (a fixed seed), PlayerPrefs (kept in a file) and
// iPhoneUtils' movie player. What a person would see goes through Engine.Print.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
	public enum KeyCode { Escape = 27 }
	public enum ScreenOrientation { Portrait = 1, LandscapeLeft = 3 }
	public enum RuntimePlatform { IPhonePlayer = 8, Android = 11 }
	public enum SystemLanguage { Dutch = 6, English = 10, French = 14, German = 15, Italian = 21, Japanese = 22, Portuguese = 28, Russian = 30, Spanish = 34 }

	public struct Touch
	{
		public Vector2 position { get; internal set; }
		public Vector2 deltaPosition { get; internal set; }
		public TouchPhase phase { get; internal set; }
	}

	public static class Input
	{
		public static int touchCount { get { return Engine.s_in.m_touches.Length; } }
		public static Touch[] touches { get { return (Touch[])Engine.s_in.m_touches.Clone(); } }
		public static Touch GetTouch(int index) { return Engine.s_in.m_touches[index]; }
		/// <summary>
		/// Only button 0 is modelled here, and any other button always gives false, while Unity
		/// also reports buttons 1 and 2.
		/// </summary>
		public static bool GetMouseButtonDown(int button) { return button == 0 && Engine.s_in.m_mouseDown; }
		public static bool GetKeyDown(KeyCode key) { return Engine.s_in.m_key == key; }
		public static void ResetInputAxes() { Engine.s_in = new Engine.FrameInput(); }
	}

	public static class Time
	{
		static Stopwatch s_clock = Stopwatch.StartNew();
		/// <summary>
		/// Always a fixed 1/30 second, unlike Unity, which gives the time the last frame actually
		/// took.
		/// </summary>
		public static float deltaTime { get { return 1f / 30f; } }
		public static float fixedDeltaTime { get { return 1f / 30f; } }
		public static float time { get; internal set; }
		public static float realtimeSinceStartup { get { return (float)s_clock.Elapsed.TotalSeconds; } }
	}

	public static class Screen
	{
		public static int width { get { return 640; } }
		public static int height { get { return 960; } }
		public static ScreenOrientation orientation { get; set; }
		public static int sleepTimeout { get; set; }
	}

	public static class Application
	{
		public static string loadedLevelName { get; internal set; } = "";
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		public static SystemLanguage systemLanguage { get { return SystemLanguage.English; } }
		/// <summary>
		/// The directory of the running binary, not a game data folder as in Unity.
		/// </summary>
		public static string dataPath { get { return AppContext.BaseDirectory.TrimEnd('/', '\\'); } }
		public static void LoadLevel(string name) { Engine.s_levelToLoad = name; }
		public static void Quit() { Engine.QuitRequested = true; }
		public static void OpenURL(string url) { Engine.Print("open url: " + url); }
	}

	public static class Debug
	{
		public static void Log(object message) { Engine.Print(message == null ? "Null" : message.ToString()); }
	}

	public static class iPhoneUtils
	{
		/// <summary>
		/// The background colour is ignored and no movie plays.
		/// </summary>
		public static void PlayMovieURL(string url, Color bgColor) { Engine.Print("movie: " + url); }
	}

	public static class Random
	{
		internal static System.Random s_random = new System.Random(0);
		/// <summary>
		/// Never returns max, since NextDouble stays below 1, while Unity's float Range can return
		/// max.
		/// </summary>
		public static float Range(float min, float max) { return min + (float)s_random.NextDouble() * (max - min); }
		public static int Range(int min, int max) { return max <= min ? min : s_random.Next(min, max); }
	}

	// Typed values in the file named by PLAYERPREFS (default playerprefs.txt), rewritten on each change.
	public static class PlayerPrefs
	{
		static Dictionary<string, string[]> s_values;

		static string File { get { return Environment.GetEnvironmentVariable("PLAYERPREFS") ?? "playerprefs.txt"; } }

		internal static void Load()
		{
			s_values = System.IO.File.Exists(File)
				? JsonSerializer.Deserialize<Dictionary<string, string[]>>(System.IO.File.ReadAllText(File))
				: new Dictionary<string, string[]>();
		}

		static string Get(string key, string type)
		{
			if(s_values == null)
				Load();
			string[] v;
			return s_values.TryGetValue(key, out v) && v[0] == type ? v[1] : null;
		}

		static void Set(string key, string type, string value)
		{
			Get(key, type);
			s_values[key] = new string[] { type, value };
			Save();
		}

		static void Save() { System.IO.File.WriteAllText(File, JsonSerializer.Serialize(s_values)); }

		public static void SetInt(string key, int value) { Set(key, "int", value.ToString(CultureInfo.InvariantCulture)); }
		public static void SetFloat(string key, float value) { Set(key, "float", value.ToString("R", CultureInfo.InvariantCulture)); }
		public static void SetString(string key, string value) { Set(key, "string", value); }
		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) { string v = Get(key, "int"); return v == null ? defaultValue : int.Parse(v, CultureInfo.InvariantCulture); }
		public static float GetFloat(string key) { return GetFloat(key, 0); }
		public static float GetFloat(string key, float defaultValue) { string v = Get(key, "float"); return v == null ? defaultValue : float.Parse(v, CultureInfo.InvariantCulture); }
		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue) { return Get(key, "string") ?? defaultValue; }
		public static bool HasKey(string key) { Get(key, ""); return s_values.ContainsKey(key); }

		public static void DeleteAll()
		{
			Get("", "");
			s_values.Clear();
			Save();
		}
	}
}
