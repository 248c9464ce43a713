// Stand-in for the Unity engine's vector types: Vector3, Vector2 and a Quaternion that simply holds
// Euler angles in degrees.
using System;

namespace UnityEngine {
	public struct Vector3 {
		public float x, y, z;
		public Vector3 (float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 zero => new Vector3 (0, 0, 0);
		public static Vector3 one => new Vector3 (1, 1, 1);
		public static Vector3 up => new Vector3 (0, 1, 0);
		public static Vector3 down => new Vector3 (0, -1, 0);
		public static Vector3 forward => new Vector3 (0, 0, 1);
		public static Vector3 right => new Vector3 (1, 0, 0);
		/// <summary>
		/// Any index other than 0 or 1 gives z here, where Unity throws for an index outside 0 to
		/// 2.
		/// </summary>
		public float this[int i] => i == 0 ? x : i == 1 ? y : z;
		public float magnitude => MathF.Sqrt (x * x + y * y + z * z);
		public Vector3 normalized => magnitude > 1e-5f ? this / magnitude : zero;
		public static Vector3 operator + (Vector3 a, Vector3 b) => new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator - (Vector3 a, Vector3 b) => new Vector3 (a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator - (Vector3 a) => new Vector3 (-a.x, -a.y, -a.z);
		public static Vector3 operator * (Vector3 a, float d) => new Vector3 (a.x * d, a.y * d, a.z * d);
		public static Vector3 operator * (float d, Vector3 a) => a * d;
		public static Vector3 operator / (Vector3 a, float d) => new Vector3 (a.x / d, a.y / d, a.z / d);
		// As in Unity, vectors closer than 1e-5 count as equal.
		public static bool operator == (Vector3 a, Vector3 b) => (a - b).magnitude < 1e-5f;
		public static bool operator != (Vector3 a, Vector3 b) => !(a == b);
		public static float Distance (Vector3 a, Vector3 b) => (a - b).magnitude;
		public static Vector3 Scale (Vector3 a, Vector3 b) => new Vector3 (a.x * b.x, a.y * b.y, a.z * b.z);
		public static Vector3 Min (Vector3 a, Vector3 b) => new Vector3 (MathF.Min (a.x, b.x), MathF.Min (a.y, b.y), MathF.Min (a.z, b.z));
		public static Vector3 Max (Vector3 a, Vector3 b) => new Vector3 (MathF.Max (a.x, b.x), MathF.Max (a.y, b.y), MathF.Max (a.z, b.z));
		public override string ToString () => FormattableString.Invariant ($"({x:F1}, {y:F1}, {z:F1})");
	}

	public struct Vector2 {
		public float x, y;
		public Vector2 (float x, float y) { this.x = x; this.y = y; }
	}

	/// <summary>
	/// A default Quaternion here holds zero angles and leaves a vector unturned; in Unity all four
	/// components of the default are zero, and it turns any vector into zero.
	/// </summary>
	public struct Quaternion {
		public Vector3 eulerAngles;
		public static Quaternion Euler (float x, float y, float z) => new Quaternion { eulerAngles = new Vector3 (x, y, z) };
		// Turns about z, then x, then y, as Unity applies Euler angles.
		public static Vector3 operator * (Quaternion q, Vector3 v) {
			Vector3 e = q.eulerAngles * (MathF.PI / 180);
			float c = MathF.Cos (e.z), s = MathF.Sin (e.z);
			v = new Vector3 (v.x * c - v.y * s, v.x * s + v.y * c, v.z);
			c = MathF.Cos (e.x); s = MathF.Sin (e.x);
			v = new Vector3 (v.x, v.y * c - v.z * s, v.y * s + v.z * c);
			c = MathF.Cos (e.y); s = MathF.Sin (e.y);
			return new Vector3 (v.x * c + v.z * s, v.y, -v.x * s + v.z * c);
		}
	}

	public static class Mathf {
		public static float Abs (float f) => Math.Abs (f);
	}
}
