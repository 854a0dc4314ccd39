// Stand-in for the game engine (UnityEngine), which can't be had here: vectors, rectangles, matrices,
// colours and maths, with only the members that the game's scripts, example/ and tests/ call.
using System;

namespace UnityEngine {
	public record struct Vector2(float x, float y) {
		public float sqrMagnitude => x * x + y * y;
		public static Vector2 operator -(Vector2 a, Vector2 b) => new Vector2(a.x - b.x, a.y - b.y);
		public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
		public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
	}

	public record struct Vector3(float x, float y, float z) {
		public static Vector3 zero => new Vector3(0, 0, 0);
		public static Vector3 one => new Vector3(1, 1, 1);
		public static Vector3 forward => new Vector3(0, 0, 1);
		/// <summary>
		/// Any index other than 0 or 1 gives z in this stub, unlike Unity, which throws for an
		/// index outside 0 to 2.
		/// </summary>
		public float this[int index] => index == 0 ? x : index == 1 ? y : z;
		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator *(Vector3 v, float d) => new Vector3(v.x * d, v.y * d, v.z * d);
	}

	public record struct Rect(float x, float y, float width, float height) {
		public bool Contains(Vector2 point) => point.x >= x && point.x < x + width && point.y >= y && point.y < y + height;
	}

	public record struct Matrix4x4(System.Numerics.Matrix4x4 m) {
		public static Matrix4x4 identity => new Matrix4x4(System.Numerics.Matrix4x4.Identity);
		public static Matrix4x4 zero => default;
		public Matrix4x4 inverse => System.Numerics.Matrix4x4.Invert(m, out var inverted) ? new Matrix4x4(inverted) : zero;

		public Vector3 MultiplyPoint3x4(Vector3 point) {
			var p = System.Numerics.Vector3.Transform(new System.Numerics.Vector3(point.x, point.y, point.z), m);
			return new Vector3(p.X, p.Y, p.Z);
		}
	}

	public record struct Color(float r, float g, float b, float a);

	public enum KeyCode { Escape = 27 }

	public struct Touch {
		public Vector2 position;
	}

	public static class Mathf {
		public const float Infinity = float.PositiveInfinity;
		public static int Clamp(int value, int min, int max) => Math.Min(Math.Max(value, min), max);
		public static float Round(float f) => (float)Math.Round(f);

		/// <summary>
		/// Eases current toward target as a critically damped spring that settles in about
		/// smoothTime, moving at most maxSpeed units a second.
		/// </summary>
		public static float SmoothDamp(float current, float target, ref float currentVelocity, float smoothTime, float maxSpeed, float deltaTime) {
			float omega = 2f / Math.Max(0.0001f, smoothTime);
			float maxChange = maxSpeed * smoothTime;
			float offset = Math.Clamp(current - target, -maxChange, maxChange);
			float drift = (currentVelocity + omega * offset) * deltaTime;
			float decay = (float)Math.Exp(-omega * deltaTime);
			currentVelocity = (currentVelocity - omega * drift) * decay;
			return target + (offset + drift) * decay;
		}
	}

	public static class Random {
		static System.Random generator = new System.Random();
		/// <summary>
		/// Here the result never reaches max, because NextDouble stays below 1, while Unity's float
		/// Range can return max.
		/// </summary>
		public static float Range(float min, float max) => min + (float)generator.NextDouble() * (max - min);
	}
}
