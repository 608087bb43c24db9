// Stand-in for Unity's math types (vectors, colours, Mathf, Random): only what the game's scripts use.
using System;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x;
		public float y;

		public Vector2(float x, float y)
		{
			this.x = x;
			this.y = y;
		}

		public static float Distance(Vector2 a, Vector2 b)
		{
			return (float)Math.Sqrt((a.x - b.x) * (a.x - b.x) + (a.y - b.y) * (a.y - b.y));
		}

		public static implicit operator Vector3(Vector2 v)
		{
			return new Vector3(v.x, v.y, 0);
		}

		public static implicit operator Vector2(Vector3 v)
		{
			return new Vector2(v.x, v.y);
		}
	}

	public struct Vector3
	{
		public float x;
		public float y;
		public float z;

		public Vector3(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 zero
		{
			get { return new Vector3(0, 0, 0); }
		}

		public static Vector3 one
		{
			get { return new Vector3(1, 1, 1); }
		}

		public float magnitude
		{
			get { return (float)Math.Sqrt(x * x + y * y + z * z); }
		}

		public static Vector3 operator +(Vector3 a, Vector3 b)
		{
			return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		}

		public static Vector3 operator -(Vector3 a, Vector3 b)
		{
			return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		}

		public static Vector3 operator *(Vector3 a, float d)
		{
			return new Vector3(a.x * d, a.y * d, a.z * d);
		}

		public static Vector3 Scale(Vector3 a, Vector3 b)
		{
			return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
		}

		internal static Vector3 Divide(Vector3 a, Vector3 b)
		{
			return new Vector3(a.x / b.x, a.y / b.y, a.z / b.z);
		}

		public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta)
		{
			Vector3 toTarget = target - current;
			float distance = toTarget.magnitude;
			if (distance <= maxDistanceDelta || distance == 0) return target;
			return current + toTarget * (maxDistanceDelta / distance);
		}
	}

	public struct Quaternion
	{
		/// <summary>
		/// identity is just the default value of this field-less struct, while Unity's identity
		/// quaternion is (0, 0, 0, 1) rather than all zero.
		/// </summary>
		public static Quaternion identity
		{
			get { return new Quaternion(); }
		}
	}

	public struct Color
	{
		public float r;
		public float g;
		public float b;
		public float a;

		public Color(float r, float g, float b, float a)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public static Color white
		{
			get { return new Color(1, 1, 1, 1); }
		}
	}

	public struct Color32
	{
		public byte r;
		public byte g;
		public byte b;
		public byte a;

		public Color32(byte r, byte g, byte b, byte a)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public static implicit operator Color(Color32 c)
		{
			return new Color(c.r / 255f, c.g / 255f, c.b / 255f, c.a / 255f);
		}
	}

	public static class Mathf
	{
		public static float Pow(float f, float p)
		{
			return (float)Math.Pow(f, p);
		}

		/// <summary>
		/// With min above max this returns min, unlike Unity, which tests value against min first
		/// and then against max: Clamp(5, 3, 1) gives 3 here and 1 in Unity.
		/// </summary>
		public static float Clamp(float value, float min, float max)
		{
			return Math.Max(min, Math.Min(max, value));
		}

		public static float Clamp01(float value)
		{
			return Clamp(value, 0, 1);
		}
	}

	public static class Random
	{
		private static System.Random Generator = new System.Random();

		public static void InitState(int seed)
		{
			Generator = new System.Random(seed);
		}

		/// <summary>
		/// Excludes max; with min greater than max the result lies in (max, min].
		/// </summary>
		public static int Range(int min, int max)
		{
			if (min == max) return min;
			return min < max ? Generator.Next(min, max) : Generator.Next(max + 1, min + 1);
		}

		/// <summary>
		/// Includes both ends.
		/// </summary>
		public static float Range(float min, float max)
		{
			return min + (max - min) * (Generator.Next(0, 1000001) / 1000000f);
		}
	}
}
