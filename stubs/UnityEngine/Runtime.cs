// Stand-in for the engine's services that the scripts call: Time, Screen, Application, Input, PlayerPrefs, Debug,
// Resources, GUILayout. Time runs in the stand-in's own frames; the host sets the input.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Time
	{
		static float timeScaleValue = 1, levelLoadTime;
		public static float deltaTime { get; internal set; }
		public static float unscaledDeltaTime { get; private set; }
		public static float fixedDeltaTime { get { return 0.02f; } }
		public static float time { get; private set; }
		public static float timeSinceLevelLoad { get { return time - levelLoadTime; } }
		public static float realtimeSinceStartup { get; private set; }
		public static int frameCount { get; private set; }
		public static float timeScale { get { return timeScaleValue; } set { timeScaleValue = Math.Max(0, value); } }

		internal static void BeginFrame (float dt)
		{
			frameCount++;
			unscaledDeltaTime = dt;
			// Real time advances by the frame step the host passes, not by a wall clock as in
			// Unity.
			realtimeSinceStartup += dt;
			time += dt * timeScaleValue;
			// deltaTime is not capped at maximumDeltaTime as Unity caps it.
			deltaTime = dt * timeScaleValue;
		}
		internal static void LevelLoaded () { levelLoadTime = time; }
		internal static void Reset () { timeScaleValue = 1; time = levelLoadTime = realtimeSinceStartup = deltaTime = 0; frameCount = 0; }
	}

	public static class Screen
	{
		public static int width = 1080, height = 1920;
		public static float dpi = 420;
		internal static void Reset () { width = 1080; height = 1920; dpi = 420; }
	}

	public enum RuntimePlatform { WindowsEditor, Android }
	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

	public static class Application
	{
		public static int targetFrameRate;
		public static RuntimePlatform platform = RuntimePlatform.Android;
		public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		public static List<string> openedURLs = new List<string>();
		public static void LoadLevel (string name) { Host.LoadLevel(name); }
		/// <summary>
		/// The URL is only recorded and logged; nothing is opened.
		/// </summary>
		public static void OpenURL (string url) { openedURLs.Add(url); Debug.Log("OpenURL " + url); }
		internal static void Reset ()
		{
			platform = RuntimePlatform.Android;
			internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
			openedURLs.Clear();
		}
	}

	public enum KeyCode { None, Escape }
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public int fingerId;
		public Vector2 position;
		public TouchPhase phase;
	}

	public static class Input
	{
		static HashSet<KeyCode> keys = new HashSet<KeyCode>();
		static List<Touch> touches = new List<Touch>();
		static bool mouseHeld, mouseWasHeld;
		public static bool touchSupported;
		public static Vector3 mousePosition;

		public static bool GetKey (KeyCode key) { return keys.Contains(key); }
		public static int touchCount { get { return touches.Count; } }
		public static Touch GetTouch (int i) { return touches[i]; }
		public static bool GetMouseButton (int button) { return button == 0 && mouseHeld; }
		public static bool GetMouseButtonDown (int button) { return button == 0 && mouseHeld && !mouseWasHeld; }

		// Host side: what the player does in the coming frame.
		public static void SetKey (KeyCode key) { keys.Add(key); }
		public static void SetMouse (Vector3 position, bool held) { mousePosition = position; mouseHeld = held; }
		public static void SetTouch (Vector2 position, TouchPhase phase) { touches.Clear(); touches.Add(new Touch { position = position, phase = phase }); }
		internal static void EndFrame () { keys.Clear(); touches.Clear(); mouseWasHeld = mouseHeld; }
		internal static void Reset () { EndFrame(); mouseHeld = mouseWasHeld = false; touchSupported = false; mousePosition = Vector3.zero; }
	}

	public static class PlayerPrefs
	{
		/// <summary>
		/// Values live in memory for the process only, unlike Unity, which stores them on the
		/// device.
		/// </summary>
		static Dictionary<string, object> values = new Dictionary<string, object>();
		public static IEnumerable<KeyValuePair<string, object>> All { get { return values; } }
		public static void SetString (string key, string value) { values[key] = value; }
		public static string GetString (string key) { return GetString(key, ""); }
		public static string GetString (string key, string defaultValue) { object v; return values.TryGetValue(key, out v) && v is string ? (string)v : defaultValue; }
		public static void SetInt (string key, int value) { values[key] = value; }
		public static int GetInt (string key) { return GetInt(key, 0); }
		public static int GetInt (string key, int defaultValue) { object v; return values.TryGetValue(key, out v) && v is int ? (int)v : defaultValue; }
		public static void DeleteAll () { values.Clear(); }
	}

	public enum LogType { Error, Warning, Log, Exception }

	public static class Debug
	{
		public static List<(LogType type, string message)> logs = new List<(LogType, string)>();
		public static Action<LogType, string> output = (t, m) => Console.WriteLine(t == LogType.Log ? m : t + ": " + m);
		static void Write (LogType type, string message) { logs.Add((type, message)); output(type, message); }
		public static void Log (object message) { Write(LogType.Log, message == null ? "Null" : message.ToString()); }
		/// <summary>
		/// A null message throws NullReferenceException here, unlike Unity, which logs it as Null.
		/// </summary>
		public static void LogError (object message) { Write(LogType.Error, message.ToString()); }
		public static void LogException (Exception e) { Write(LogType.Exception, e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace); }
	}

	public class TextAsset : Object
	{
		public string text;
		public TextAsset (string text) { this.text = text; }
	}

	public static class Resources
	{
		/// <summary>
		/// Only text files under a Resources folder in the program's base directory are found,
		/// trying .csv, .txt, .json, then no extension, unlike Unity, which loads any asset type
		/// from the project's Resources folders.
		/// </summary>
		public static Object Load (string path)
		{
			string dir = Path.Combine(AppContext.BaseDirectory, "Resources");
			foreach (string ext in new[] { ".csv", ".txt", ".json", "" }) {
				string file = Path.Combine(dir, path + ext);
				if (File.Exists(file)) return new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) };
			}
			return null;
		}
		public static T Load<T> (string path) where T : Object { return Load(path) as T; }
	}

	public class GUIStyleState { public Color textColor; }
	public class GUIStyle
	{
		public int fontSize;
		public GUIStyleState normal = new GUIStyleState();
	}

	public static class GUILayout
	{
		public static List<string> labels = new List<string>();
		public static void Label (string text, GUIStyle style) { labels.Add(text); }
	}
}
