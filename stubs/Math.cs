// Stand-in for the Unity engine's math types (UnityEngine): vectors, rotations, rays, planes, colours
// and random numbers, with real arithmetic and the engine's conventions (left-handed, y up, Euler
// angles in degrees applied z, then x, then y).
using System;
using System.Globalization;

namespace UnityEngine {
	public struct Vector3 {
		public float x, y, z;

		public Vector3 (float x, float y, float z) {
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 zero { get { return new Vector3 (0, 0, 0); } }
		public static Vector3 up { get { return new Vector3 (0, 1, 0); } }
		public float magnitude { get { return (float)Math.Sqrt (Dot (this, this)); } }

		public static float Dot (Vector3 a, Vector3 b) { return a.x * b.x + a.y * b.y + a.z * b.z; }
		public static float Distance (Vector3 a, Vector3 b) { return (a - b).magnitude; }
		public static Vector3 operator + (Vector3 a, Vector3 b) { return new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator - (Vector3 a, Vector3 b) { return new Vector3 (a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator * (Vector3 a, float d) { return new Vector3 (a.x * d, a.y * d, a.z * d); }

		public override string ToString () {
			return string.Format (CultureInfo.InvariantCulture, "({0:F2}, {1:F2}, {2:F2})", x, y, z);
		}
	}

	public struct Quaternion {
		public float x, y, z, w;

		public Quaternion (float x, float y, float z, float w) {
			this.x = x;
			this.y = y;
			this.z = z;
			this.w = w;
		}

		public static Quaternion identity { get { return new Quaternion (0, 0, 0, 1); } }

		public static Quaternion Euler (float x, float y, float z) {
			return Axis (0, 1, 0, y) * Axis (1, 0, 0, x) * Axis (0, 0, 1, z);
		}

		static Quaternion Axis (float ax, float ay, float az, float degrees) {
			float s = (float)Math.Sin (degrees * Math.PI / 360);
			return new Quaternion (ax * s, ay * s, az * s, (float)Math.Cos (degrees * Math.PI / 360));
		}

		public static Quaternion Inverse (Quaternion q) { return new Quaternion (-q.x, -q.y, -q.z, q.w); }

		public static Quaternion operator * (Quaternion a, Quaternion b) {
			return new Quaternion (a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
				a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
				a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
				a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
		}

		public static Vector3 operator * (Quaternion q, Vector3 v) {
			Quaternion r = q * new Quaternion (v.x, v.y, v.z, 0) * Inverse (q);
			return new Vector3 (r.x, r.y, r.z);
		}

		// Normalised linear blend along the shorter way round; t is clamped to 0..1.
		public static Quaternion Lerp (Quaternion a, Quaternion b, float t) {
			t = Math.Clamp (t, 0, 1);
			float s = a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w < 0 ? -1 : 1;
			Quaternion q = new Quaternion (a.x + (s * b.x - a.x) * t, a.y + (s * b.y - a.y) * t, a.z + (s * b.z - a.z) * t, a.w + (s * b.w - a.w) * t);
			float n = (float)Math.Sqrt (q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w);
			return new Quaternion (q.x / n, q.y / n, q.z / n, q.w / n);
		}

		// Each angle in 0..360, read off the rotation matrix.
		public Vector3 eulerAngles {
			get {
				float m12 = 2 * (y * z - w * x);
				double ex = Math.Asin (Math.Clamp (-m12, -1, 1));
				if (Math.Abs (m12) > 0.99999f) return new Vector3 (Degrees (ex), Degrees (Math.Atan2 (-2 * (x * z - w * y), 1 - 2 * (y * y + z * z))), 0);
				return new Vector3 (Degrees (ex), Degrees (Math.Atan2 (2 * (x * z + w * y), 1 - 2 * (x * x + y * y))), Degrees (Math.Atan2 (2 * (x * y + w * z), 1 - 2 * (x * x + z * z))));
			}
		}

		static float Degrees (double radians) {
			float d = (float)(radians * 180 / Math.PI) % 360;
			return d < 0 ? d + 360 : d;
		}
	}

	public struct Ray {
		public Vector3 origin, direction;

		public Ray (Vector3 origin, Vector3 direction) {
			this.origin = origin;
			// A zero direction gives NaN components in this stub, while Unity normalises a
			// near-zero direction to the zero vector.
			this.direction = direction * (1 / direction.magnitude);
		}

		public Vector3 GetPoint (float distance) { return origin + direction * distance; }
	}

	public struct Plane {
		Vector3 normal;
		float distance;

		public Plane (Vector3 inNormal, Vector3 inPoint) {
			normal = inNormal * (1 / inNormal.magnitude);
			distance = -Vector3.Dot (normal, inPoint);
		}

		// False when the ray runs parallel to the plane or starts past it.
		public bool Raycast (Ray ray, out float enter) {
			float along = Vector3.Dot (ray.direction, normal);
			// Only an exact zero counts as parallel in this stub; Unity also returns false, with
			// enter 0, when the dot product is merely approximately zero.
			enter = along == 0 ? 0 : -(Vector3.Dot (ray.origin, normal) + distance) / along;
			return enter > 0;
		}
	}

	public struct Color {
		public float r, g, b, a;

		public Color (float r, float g, float b, float a) {
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}
	}

	public static class Mathf {
		public static float Floor (float f) { return (float)Math.Floor (f); }
	}

	public static class Random {
		static System.Random generator = new System.Random ();

		/// <summary>An int from min up to but not including max.</summary>
		public static int Range (int min, int max) { return generator.Next (min, max); }
	}
}
