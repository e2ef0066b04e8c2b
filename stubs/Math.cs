// Stands in for the Unity engine's value types and math helpers: Vector3, Quaternion, Color, Rect,
// Ray, RaycastHit, Mathf and Random. Leaves out Vector2, Vector4, Matrix4x4, Bounds and the members
// no script calls.
using System;

namespace UnityEngine
{
	/// <summary>
	/// This struct defines no == operator. Unity's Vector3 has one that treats vectors closer than
	/// about 1e-5 as equal.
	/// </summary>
	public struct Vector3
	{
		public float x;
		public float y;
		public float z;

		public Vector3 (float aX, float aY, float aZ)
		{
			x = aX;
			y = aY;
			z = aZ;
		}

		public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
		public static Vector3 one { get { return new Vector3(1, 1, 1); } }
		public static Vector3 up { get { return new Vector3(0, 1, 0); } }

		public float magnitude { get { return (float)Math.Sqrt(x * x + y * y + z * z); } }

		public Vector3 normalized
		{
			get
			{
				float theLength = magnitude;
				return theLength > 1e-5f ? this / theLength : zero;
			}
		}

		public static Vector3 Scale (Vector3 a, Vector3 b)
		{
			return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
		}

		public static Vector3 Cross (Vector3 a, Vector3 b)
		{
			return new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
		}

		public static Vector3 operator + (Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator - (Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator * (Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
		public static Vector3 operator * (float d, Vector3 a) { return a * d; }
		public static Vector3 operator / (Vector3 a, float d) { return new Vector3(a.x / d, a.y / d, a.z / d); }
	}

	public struct Quaternion
	{
		public float x;
		public float y;
		public float z;
		public float w;

		public Quaternion (float aX, float aY, float aZ, float aW)
		{
			x = aX;
			y = aY;
			z = aZ;
			w = aW;
		}

		public static Quaternion identity { get { return new Quaternion(0, 0, 0, 1); } }

		public static Quaternion operator * (Quaternion a, Quaternion b)
		{
			return new Quaternion(
				a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
				a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
				a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
				a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
		}

		public static Vector3 operator * (Quaternion q, Vector3 v)
		{
			Vector3 theAxis = new Vector3(q.x, q.y, q.z);
			Vector3 theT = Vector3.Cross(theAxis, v) * 2;
			return v + theT * q.w + Vector3.Cross(theAxis, theT);
		}

		public static Quaternion Inverse (Quaternion q)
		{
			return new Quaternion(-q.x, -q.y, -q.z, q.w);
		}

		public static Quaternion AngleAxis (float aDegrees, Vector3 aAxis)
		{
			float theHalf = aDegrees * Mathf.Deg2Rad / 2;
			Vector3 theAxis = aAxis.normalized * (float)Math.Sin(theHalf);
			return new Quaternion(theAxis.x, theAxis.y, theAxis.z, (float)Math.Cos(theHalf));
		}

		public static Quaternion LookRotation (Vector3 aForward, Vector3 aUp)
		{
			Vector3 f = aForward.normalized;
			Vector3 r = Vector3.Cross(aUp, f).normalized;
			if (f.magnitude == 0 || r.magnitude == 0)
				return identity;
			Vector3 u = Vector3.Cross(f, r);
			float theTrace = r.x + u.y + f.z;
			if (theTrace > 0)
			{
				float s = (float)Math.Sqrt(theTrace + 1) * 2;
				return new Quaternion((u.z - f.y) / s, (f.x - r.z) / s, (r.y - u.x) / s, s / 4);
			}
			if (r.x > u.y && r.x > f.z)
			{
				float s = (float)Math.Sqrt(1 + r.x - u.y - f.z) * 2;
				return new Quaternion(s / 4, (u.x + r.y) / s, (f.x + r.z) / s, (u.z - f.y) / s);
			}
			if (u.y > f.z)
			{
				float s = (float)Math.Sqrt(1 + u.y - r.x - f.z) * 2;
				return new Quaternion((u.x + r.y) / s, s / 4, (f.y + u.z) / s, (f.x - r.z) / s);
			}
			float theS = (float)Math.Sqrt(1 + f.z - r.x - u.y) * 2;
			return new Quaternion((f.x + r.z) / theS, (f.y + u.z) / theS, theS / 4, (r.y - u.x) / theS);
		}

		public static Quaternion Slerp (Quaternion a, Quaternion b, float t)
		{
			t = Mathf.Clamp01(t);
			float theDot = a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w;
			if (theDot < 0)
			{
				b = new Quaternion(-b.x, -b.y, -b.z, -b.w);
				theDot = -theDot;
			}
			float theA = 1 - t;
			float theB = t;
			if (theDot < 0.9995f)
			{
				double theAngle = Math.Acos(theDot);
				double theSin = Math.Sin(theAngle);
				theA = (float)(Math.Sin((1 - t) * theAngle) / theSin);
				theB = (float)(Math.Sin(t * theAngle) / theSin);
			}
			Quaternion q = new Quaternion(a.x * theA + b.x * theB, a.y * theA + b.y * theB, a.z * theA + b.z * theB, a.w * theA + b.w * theB);
			float theLength = (float)Math.Sqrt(q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w);
			return new Quaternion(q.x / theLength, q.y / theLength, q.z / theLength, q.w / theLength);
		}
	}

	public struct Color
	{
		public float r;
		public float g;
		public float b;
		public float a;

		public Color (float aR, float aG, float aB, float aA)
		{
			r = aR;
			g = aG;
			b = aB;
			a = aA;
		}

		public static Color white { get { return new Color(1, 1, 1, 1); } }
		public static Color red { get { return new Color(1, 0, 0, 1); } }
	}

	public struct Rect
	{
		public float x;
		public float y;
		public float width;
		public float height;

		public Rect (float aX, float aY, float aWidth, float aHeight)
		{
			x = aX;
			y = aY;
			width = aWidth;
			height = aHeight;
		}
	}

	public struct Ray
	{
		public Vector3 origin;
		public Vector3 direction;

		public Ray (Vector3 aOrigin, Vector3 aDirection)
		{
			origin = aOrigin;
			direction = aDirection.normalized;
		}
	}

	public struct RaycastHit
	{
		public Vector3 point;
		public Collider collider;
	}

	public static class Mathf
	{
		public const float Rad2Deg = (float)(180 / Math.PI);
		public const float Deg2Rad = (float)(Math.PI / 180);

		public static float Abs (float f) { return Math.Abs(f); }
		public static float Max (float a, float b) { return Math.Max(a, b); }
		public static int Max (int a, int b) { return Math.Max(a, b); }
		public static int Min (int a, int b) { return Math.Min(a, b); }
		public static float Atan2 (float y, float x) { return (float)Math.Atan2(y, x); }
		public static float Clamp01 (float f) { return Math.Clamp(f, 0, 1); }

		public static float Lerp (float a, float b, float t)
		{
			return a + (b - a) * Clamp01(t);
		}
	}

	public static class Random
	{
		static System.Random generator = new System.Random();

		public static Vector3 insideUnitSphere
		{
			get
			{
				Vector3 v;
				do
					v = new Vector3(Next(), Next(), Next());
				while (v.magnitude > 1);
				return v;
			}
		}

		public static Vector3 onUnitSphere
		{
			get
			{
				Vector3 v;
				do
					v = insideUnitSphere;
				while (v.magnitude < 0.01f);
				return v.normalized;
			}
		}

		static float Next ()
		{
			return (float)(generator.NextDouble() * 2 - 1);
		}
	}
}
