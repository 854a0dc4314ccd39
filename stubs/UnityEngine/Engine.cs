// Stand-in for the game engine (UnityEngine), which can't be had here: the host's side, called by
// example/ and tests/ only. It builds scenes, runs frames (clocks, input, Start, Update, coroutines,
// a pending scene load), takes input and sends OnApplicationPause.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine {
	public static class Engine {
		public const float frameTime = 1 / 30f;

		/// <summary>Builds scene n's objects; Application.LoadLevel(n) runs it.</summary>
		public static Action<int> sceneBuilder;
		/// <summary>The 32 layers' names: the engine's built-in ones; the host names its own.</summary>
		public static string[] layerNames = new[] { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI" }.Concat(new string[26]).ToArray();

		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<Routine> routines = new List<Routine>();
		internal static int pendingLevel = -1;
		static List<MonoBehaviour> waitingForBuild;
		static int frameCount;

		internal class Routine {
			public MonoBehaviour owner;
			public string name;
			public IEnumerator steps;
			public double resumeAt;
			public int yieldedInFrame;
		}

		public static IEnumerable<GameObject> Roots() => objects.Where(g => g.transform.parent == null).ToList();

		/// <summary>Runs a builder; the new scripts' Awake waits until it has made every object.</summary>
		public static void Build(Action builder) {
			waitingForBuild = new List<MonoBehaviour>();
			builder();
			List<MonoBehaviour> built = waitingForBuild;
			waitingForBuild = null;
			built.ForEach(Wake);
		}

		internal static void Added(MonoBehaviour script) {
			if (waitingForBuild != null)
				waitingForBuild.Add(script);
			else
				Wake(script);
		}

		static void Wake(MonoBehaviour script) {
			Call(script, "Awake", null, out _);
			Call(script, "OnApplicationPause", false, out _);
		}

		/// <summary>Calls a method of that name, any visibility, base classes included; false when there is none.</summary>
		internal static bool Call(Component target, string methodName, object value, out object result) {
			result = null;
			for (Type type = target.GetType(); type != null; type = type.BaseType) {
				MethodInfo method = type.GetMethod(methodName, BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
				if (method == null)
					continue;
				try {
					result = method.Invoke(target, method.GetParameters().Length == 0 ? null : new[] { value });
				} catch (TargetInvocationException e) {
					ExceptionDispatchInfo.Capture(e.InnerException).Throw();
				}
				return true;
			}
			return false;
		}

		internal static void StartRoutine(MonoBehaviour owner, IEnumerator steps, string name) {
			Routine routine = new Routine { owner = owner, steps = steps, name = name };
			routines.Add(routine);
			Step(routine);
		}

		static void Step(Routine routine) {
			if (!routine.steps.MoveNext()) {
				routines.Remove(routine);
				return;
			}
			routine.resumeAt = routine.steps.Current is WaitForSeconds wait ? Clock + wait.seconds : 0;
			routine.yieldedInFrame = frameCount;
		}

		// The game clock counts frames, so that no rounding builds up over long runs.
		static double Clock => frameCount / 30.0;

		static List<MonoBehaviour> Scripts() => objects.ToList().SelectMany(g => g.components).OfType<MonoBehaviour>()
			.Where(s => s && s.enabled && s.gameObject.activeInHierarchy).ToList();

		/// <summary>One frame of 1/30 s: clocks, Start, Update, coroutines, then a pending scene load.</summary>
		public static void Frame() {
			frameCount++;
			Time.time = Time.realtimeSinceStartup = (float)Clock;
			foreach (MonoBehaviour script in Scripts().Where(s => !s.started)) {
				script.started = true;
				Call(script, "Start", null, out _);
			}
			foreach (MonoBehaviour script in Scripts().Where(s => s.started))
				Call(script, "Update", null, out _);
			foreach (Routine routine in routines.ToList())
				if (routines.Contains(routine) && routine.owner && routine.yieldedInFrame < frameCount && Clock >= routine.resumeAt - 1e-6)
					Step(routine);
			routines.RemoveAll(r => !r.owner);
			if (pendingLevel >= 0) {
				int level = pendingLevel;
				pendingLevel = -1;
				foreach (GameObject root in Roots().Where(g => !g.kept))
					Destroy(root);
				Application.loadedLevel = level;
				Build(() => sceneBuilder?.Invoke(level));
			}
			Input.mouseWasHeld = Input.mouseHeld;
			Input.keysWereHeld = new HashSet<KeyCode>(Input.keysHeld);
		}

		static void Destroy(GameObject gameObject) {
			for (int i = 0; i < gameObject.transform.childCount; i++)
				Destroy(gameObject.transform.GetChild(i).gameObject);
			gameObject.destroyed = true;
			gameObject.components.ForEach(c => c.destroyed = true);
			objects.Remove(gameObject);
		}

		public static void SetMouse(float x, float y, bool held) {
			Input.mousePosition = new Vector3(x, y, 0);
			Input.mouseHeld = held;
		}

		public static void SetKey(KeyCode key, bool held) {
			if (held)
				Input.keysHeld.Add(key);
			else
				Input.keysHeld.Remove(key);
		}

		/// <summary>Sends OnApplicationPause to every script, as the device does when the app leaves or returns.</summary>
		public static void Pause(bool paused) {
			foreach (Component script in objects.ToList().SelectMany(g => g.components).OfType<MonoBehaviour>().ToList())
				Call(script, "OnApplicationPause", paused, out _);
		}

		static readonly Dictionary<FieldInfo, object> firstValues = new Dictionary<FieldInfo, object>();

		/// <summary>
		/// Between tests: puts every static field of the stand-in and of the given assemblies back to
		/// the value it had at the first reset, and empties the saved settings.
		/// </summary>
		public static void Reset(params Assembly[] assemblies) {
			foreach (FieldInfo field in assemblies.Append(typeof(Engine).Assembly).SelectMany(a => a.GetTypes())
				.Where(t => !t.ContainsGenericParameters)
				.SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
				.Where(f => !f.IsLiteral && !f.IsInitOnly)) {
				if (!firstValues.ContainsKey(field))
					firstValues[field] = Copy(field.GetValue(null));
				field.SetValue(null, Copy(firstValues[field]));
			}
			PlayerPrefs.DeleteAll();
		}

		static object Copy(object value) => value is Array array ? array.Clone()
			: value is IEnumerable && !(value is string) ? Activator.CreateInstance(value.GetType(), value) : value;
	}
}
