// Stand-in for the game engine (UnityEngine), which can't be had here: screen, saved settings, input,
// clocks, log, scene loading and the Android bridge. The host (Engine) sets what a device would.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine {
	public static class Screen {
		public static int width = 1280;
		public static int height = 720;
		public static int sleepTimeout;
	}

	public static class SleepTimeout {
		public const int NeverSleep = -1;
	}

	public static class SystemInfo {
		public static string deviceModel = "stand-in";
	}

	public static class Time {
		public static float time;
		public static float realtimeSinceStartup;
	}

	public static class Debug {
		public static void Log(object message) => Console.WriteLine(message);
		public static void LogWarning(object message, Object context = null) => Console.WriteLine("warning: " + message);
		public static void LogError(object message) => Console.WriteLine("error: " + message);
	}

	public static class Application {
		public static int loadedLevel = -1;

		/// <summary>The scene changes at the end of the frame.</summary>
		public static void LoadLevel(int index) => Engine.pendingLevel = index;
	}

	/// <summary>Kept in PlayerPrefs.txt in the working folder, one key=value a line.</summary>
	public static class PlayerPrefs {
		const string file = "PlayerPrefs.txt";
		static Dictionary<string, string> loaded;

		static Dictionary<string, string> values {
			get {
				if (loaded == null) {
					loaded = new Dictionary<string, string>();
					foreach (string line in File.Exists(file) ? File.ReadAllLines(file) : new string[0])
						if (line.Contains('='))
							loaded[line.Substring(0, line.IndexOf('='))] = line.Substring(line.IndexOf('=') + 1);
				}
				return loaded;
			}
		}

		public static bool HasKey(string key) => values.ContainsKey(key);
		public static void DeleteKey(string key) => values.Remove(key);
		public static void DeleteAll() => loaded = new Dictionary<string, string>();
		public static int GetInt(string key, int defaultValue = 0) => values.TryGetValue(key, out string v) && int.TryParse(v, out int i) ? i : defaultValue;
		public static void SetInt(string key, int value) => values[key] = value.ToString();
		public static string GetString(string key) => values.TryGetValue(key, out string v) ? v : "";
		public static void SetString(string key, string value) => values[key] = value;
		public static void Save() => File.WriteAllLines(file, values.Select(p => p.Key + "=" + p.Value));
	}

	/// <summary>The host sets the state; Down and Up hold only in the frame where a press begins or ends.</summary>
	public static class Input {
		public static Vector3 mousePosition;
		internal static bool mouseHeld, mouseWasHeld;
		internal static HashSet<KeyCode> keysHeld = new HashSet<KeyCode>(), keysWereHeld = new HashSet<KeyCode>();

		public static bool GetMouseButton(int button) => mouseHeld;
		public static bool GetMouseButtonDown(int button) => mouseHeld && !mouseWasHeld;
		public static bool GetMouseButtonUp(int button) => !mouseHeld && mouseWasHeld;
		public static bool GetKeyUp(KeyCode key) => !keysHeld.Contains(key) && keysWereHeld.Contains(key);
		public static int touchCount => 0;
		public static Touch GetTouch(int index) => throw new ArgumentOutOfRangeException(nameof(index), "the host has no touches");
	}

	/// <summary>The Android activity and its ad service are not here: calls are printed.</summary>
	public class AndroidJavaObject : IDisposable {
		public T GetStatic<T>(string fieldName) => (T)(object)new AndroidJavaObject();
		public void Call(string methodName, params object[] args) => Console.WriteLine("android: " + methodName);
		public void Dispose() { }
	}

	public class AndroidJavaClass : AndroidJavaObject {
		public AndroidJavaClass(string className) { }
	}

	/// <summary>Drawing is not rebuilt.</summary>
	public static class GUI {
		public static Matrix4x4 matrix;
		public static void Label(Rect position, string text) { }
		public static void Box(Rect position, GUIContent content) { }
	}

	public class GUIContent {
		public static GUIContent none = new GUIContent();
	}
}
