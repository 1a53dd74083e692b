// Stand-in for UnityEngine's value types and maths: Vector2, Vector3, Quaternion, Color, Mathf, Random.
using System;

namespace UnityEngine {
	public struct Vector3 {
		public float x, y, z;
		public Vector3(float x, float y, float z = 0) {
			this.x = x;
			this.y = y;
			this.z = z;
		}
		public static Vector3 zero => new Vector3(0, 0, 0);
		public static Vector3 one => new Vector3(1, 1, 1);
		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator *(Vector3 a, float k) => new Vector3(a.x * k, a.y * k, a.z * k);
		// Equal when the two lie within 1e-5 of each other, as the engine compares them.
		public static bool operator ==(Vector3 a, Vector3 b) {
			Vector3 d = a - b;
			return d.x * d.x + d.y * d.y + d.z * d.z < 1e-10f;
		}
		public static bool operator !=(Vector3 a, Vector3 b) => !(a == b);
		public override bool Equals(object o) => o is Vector3 v && this == v;
		public override int GetHashCode() => (x, y, z).GetHashCode();
		public override string ToString() => $"({x:0.###}, {y:0.###}, {z:0.###})";
		internal static Vector3 LerpUnclamped(Vector3 a, Vector3 b, float k) => a + (b - a) * k;
	}

	public struct Vector2 {
		public float x, y;
		public Vector2(float x, float y) {
			this.x = x;
			this.y = y;
		}
		public static Vector2 one => new Vector2(1, 1);
		public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
		public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
	}

	/// <summary>
	/// Holds no components, so identity is an empty value with no rotation in it; Unity's identity
	/// is (0, 0, 0, 1) and rotates nothing.
	/// </summary>
	public struct Quaternion {
		public static Quaternion identity => new Quaternion();
	}

	public struct Color {
		public float r, g, b, a;
		public Color(float r, float g, float b, float a = 1) {
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}
		internal static Color LerpUnclamped(Color p, Color q, float k) =>
			new Color(p.r + (q.r - p.r) * k, p.g + (q.g - p.g) * k, p.b + (q.b - p.b) * k, p.a + (q.a - p.a) * k);
	}

	public static class Mathf {
		public static int FloorToInt(float f) => (int)Math.Floor(f);
	}

	public static class Random {
		static readonly System.Random random = new System.Random();
		/// <summary>The maximum is excluded.</summary>
		public static int Range(int min, int max) => min < max ? random.Next(min, max) : min;
		/// <summary>The maximum is included.</summary>
		public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);
	}
}
