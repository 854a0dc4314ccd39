// Stand-in for the game engine (UnityEngine), which can't be had here: objects, components, scripts
// and the transform hierarchy, with only the members that the game's scripts, example/ and tests/ call.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public class Object {
		internal bool destroyed;
		public virtual string name { get; set; }

		// False when null or destroyed, as the engine's objects test.
		public static implicit operator bool(Object o) => o is not null && !o.destroyed;

		public static void DontDestroyOnLoad(Object target) => ((target as Component)?.gameObject ?? (GameObject)target).kept = true;
	}

	public class GameObject : Object {
		public string tag = "Untagged";
		public int layer;
		public Transform transform;
		internal bool kept;
		internal List<Component> components = new List<Component>();
		bool active = true;

		public GameObject(string name) {
			this.name = name;
			Engine.objects.Add(this);
			transform = AddComponent<Transform>();
		}

		public bool activeSelf => active;
		internal bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
		public void SetActive(bool value) => active = value;

		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

		public T AddComponent<T>() where T : Component, new() {
			T component = new T { gameObject = this };
			components.Add(component);
			if (component is MonoBehaviour script)
				Engine.Added(script);
			return component;
		}

		/// <summary>Calls the method on every component that has it; with none, an error line.</summary>
		public void SendMessage(string methodName, object value = null) {
			bool received = false;
			foreach (Component component in components.ToList())
				received |= Engine.Call(component, methodName, value, out _);
			if (!received)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		public Renderer renderer => GetComponent<Renderer>();
		public Animation animation => GetComponent<Animation>();
		public ParticleSystem particleSystem => GetComponent<ParticleSystem>();
		public Camera camera => GetComponent<Camera>();
		public AudioSource audio => GetComponent<AudioSource>();

		/// <summary>An active object by name; a name with '/' is a path from a root object.</summary>
		public static GameObject Find(string name) {
			int slash = name.IndexOf('/');
			if (slash < 0)
				return Engine.objects.FirstOrDefault(g => g.activeInHierarchy && g.name == name);
			return Engine.Roots().Where(g => g.name == name.Substring(0, slash))
				.Select(g => g.transform.Find(name.Substring(slash + 1)))
				.FirstOrDefault(t => t != null && t.gameObject.activeInHierarchy)?.gameObject;
		}

		public static GameObject FindGameObjectWithTag(string tag) => Engine.objects.FirstOrDefault(g => g.activeInHierarchy && g.tag == tag);
	}

	public class Component : Object {
		public GameObject gameObject;
		public Transform transform => gameObject.transform;
		public override string name { get => gameObject.name; set => gameObject.name = value; }

		public T GetComponent<T>() => gameObject.GetComponent<T>();
		public void SendMessage(string methodName, object value = null) => gameObject.SendMessage(methodName, value);

		public Renderer renderer => gameObject.renderer;
		public Animation animation => gameObject.animation;
		public ParticleSystem particleSystem => gameObject.particleSystem;
		public Camera camera => gameObject.camera;
		public AudioSource audio => gameObject.audio;
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		internal bool started;

		/// <summary>Runs the routine to its first yield at once; the frames run the rest.</summary>
		public void StartCoroutine(IEnumerator routine) => Engine.StartRoutine(this, routine, null);

		public void StartCoroutine(string methodName) {
			Engine.Call(this, methodName, null, out object routine);
			Engine.StartRoutine(this, (IEnumerator)routine, methodName);
		}

		public void StopCoroutine(string methodName) => Engine.routines.RemoveAll(r => r.owner == this && r.name == methodName);
	}

	public class WaitForSeconds {
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	/// <summary>Position in a hierarchy; the scale is kept but not passed on to children; no rotation.</summary>
	public class Transform : Component {
		Transform parentTransform;
		List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;

		public Vector3 position {
			get => parentTransform == null ? localPosition : parentTransform.position + localPosition;
			set => localPosition = parentTransform == null ? value : value - parentTransform.position;
		}

		/// <summary>Setting the parent keeps the world position.</summary>
		public Transform parent {
			get => parentTransform;
			set {
				Vector3 world = position;
				parentTransform?.children.Remove(this);
				parentTransform = value;
				value?.children.Add(this);
				position = world;
			}
		}

		public int childCount => children.Count;
		public Transform GetChild(int index) => children[index];

		/// <summary>A child by path, inactive ones too.</summary>
		public Transform Find(string path) {
			Transform found = this;
			foreach (string part in path.Split('/'))
				found = found?.children.FirstOrDefault(c => c.name == part);
			return found;
		}
	}
}
