// Stand-in for the game engine (UnityEngine), which can't be had here: the built-in components and
// the ray test. Nothing is drawn; components keep the state that the game's scripts set and read.
using System;
using System.Linq;

namespace UnityEngine {
	/// <summary>An orthographic camera of size 5 at its object's position, looking along +z.</summary>
	public class Camera : Behaviour {
		const float halfHeight = 5;

		public static Camera main => Engine.objects.Where(g => g.activeInHierarchy && g.tag == "MainCamera")
			.Select(g => g.camera).FirstOrDefault(c => c != null);

		public Vector3 ScreenToWorldPoint(Vector3 point) {
			Vector3 at = transform.position;
			float halfWidth = halfHeight * Screen.width / Screen.height;
			return new Vector3(at.x + (point.x / Screen.width * 2 - 1) * halfWidth, at.y + (point.y / Screen.height * 2 - 1) * halfHeight, at.z + point.z);
		}

		public Ray ScreenPointToRay(Vector3 point) => new Ray(ScreenToWorldPoint(new Vector3(point.x, point.y, 0)), Vector3.forward);
	}

	public class Material {
		public Color color = new Color(1, 1, 1, 1);
	}

	public class Renderer : Component {
		public bool enabled = true;
		public Material material = new Material();
	}

	public class SpriteRenderer : Renderer {
		public Color color = new Color(1, 1, 1, 1);
	}

	public class Sprite : Object { }

	public class TextMesh : Component {
		public string text = "";
		public Color color = new Color(1, 1, 1, 1);
	}

	/// <summary>Every clip plays for one second of game time.</summary>
	public class Animation : Behaviour {
		float playingUntil = -1;
		public bool isPlaying => Time.time < playingUntil;
		public void Play() => playingUntil = Time.time + 1;
		public void Play(string clip) => Play();
	}

	public class ParticleSystem : Component {
		public bool isPlaying { get; private set; }
		public void Play() => isPlaying = true;
	}

	public class AudioSource : Behaviour {
		public void Play() => Console.WriteLine("sound: " + name);
	}

	/// <summary>A box of the given size, centred on its object.</summary>
	public class BoxCollider : Component {
		public Vector3 size = Vector3.one;
	}

	public record struct Ray(Vector3 origin, Vector3 direction);

	public struct RaycastHit {
		public Transform transform;
	}

	public static class LayerMask {
		public static int NameToLayer(string layerName) => Array.IndexOf(Engine.layerNames, layerName);
	}

	public static class Physics {
		/// <summary>The nearest active box the ray meets within maxDistance, on a layer in layerMask.</summary>
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask) {
			hitInfo = new RaycastHit();
			float nearest = maxDistance;
			foreach (GameObject g in Engine.objects.Where(g => g.activeInHierarchy && (layerMask & (1 << g.layer)) != 0)) {
				BoxCollider box = g.GetComponent<BoxCollider>();
				if (box == null)
					continue;
				float enter = 0, exit = float.PositiveInfinity;
				for (int axis = 0; axis < 3; axis++) {
					float low = g.transform.position[axis] - box.size[axis] / 2 - ray.origin[axis], high = low + box.size[axis];
					float step = ray.direction[axis];
					if (step == 0) {
						if (low > 0 || high < 0)
							exit = -1;
						continue;
					}
					enter = Math.Max(enter, Math.Min(low / step, high / step));
					exit = Math.Min(exit, Math.Max(low / step, high / step));
				}
				if (enter <= exit && enter <= nearest) {
					nearest = enter;
					hitInfo.transform = g.transform;
				}
			}
			return hitInfo.transform != null;
		}
	}
}
