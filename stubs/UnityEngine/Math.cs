// Stand-in for the Unity engine's math types (UnityEngine): vectors, bounds, rects, colours and
// Mathf, with only the members that the project's scripts call.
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

		public static Vector2 zero => new Vector2(0f, 0f);
		public static Vector2 one => new Vector2(1f, 1f);
		public float magnitude => (float)Math.Sqrt(x * x + y * y);

		public static Vector2 Scale(Vector2 a, Vector2 b) => new Vector2(a.x * b.x, a.y * b.y);
		public static Vector2 Lerp(Vector2 a, Vector2 b, float t) => a + (b - a) * Mathf.Clamp01(t);
		public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
		public static Vector2 operator -(Vector2 a, Vector2 b) => new Vector2(a.x - b.x, a.y - b.y);
		public static Vector2 operator -(Vector2 a) => new Vector2(-a.x, -a.y);
		public static Vector2 operator *(Vector2 a, float d) => new Vector2(a.x * d, a.y * d);
		public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0f);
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

		public static Vector3 zero => new Vector3(0f, 0f, 0f);
		public static Vector3 one => new Vector3(1f, 1f, 1f);
		public float magnitude => (float)Math.Sqrt(x * x + y * y + z * z);

		public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + (b - a) * Mathf.Clamp01(t);
		public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistance)
		{
			float distance = (target - current).magnitude;
			return (distance <= maxDistance) ? target : current + (target - current) * (maxDistance / distance);
		}
		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
		public override string ToString() => $"({x:0.00}, {y:0.00}, {z:0.00})";
	}

	public struct Quaternion
	{
		public float x;
		public float y;
		public float z;
		public float w;

		public static Quaternion identity => new Quaternion { w = 1f };
	}

	public struct Bounds
	{
		public Vector3 min;
		public Vector3 max;

		public Bounds(Vector3 center, Vector3 size)
		{
			min = center - size * 0.5f;
			max = center + size * 0.5f;
		}

		public void SetMinMax(Vector3 min, Vector3 max)
		{
			this.min = min;
			this.max = max;
		}

		public bool Contains(Vector3 point) => point.x >= min.x && point.x <= max.x && point.y >= min.y && point.y <= max.y && point.z >= min.z && point.z <= max.z;
		public Vector3 ClosestPoint(Vector3 point) => new Vector3(Mathf.Clamp(point.x, min.x, max.x), Mathf.Clamp(point.y, min.y, max.y), Mathf.Clamp(point.z, min.z, max.z));
	}

	public struct Rect
	{
		public float x;
		public float y;
		public float width;
		public float height;

		public Rect(float x, float y, float width, float height)
		{
			this.x = x;
			this.y = y;
			this.width = width;
			this.height = height;
		}
	}

	public struct Color
	{
		public float r;
		public float g;
		public float b;
		public float a;

		public Color(float r, float g, float b, float a = 1f)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public static Color black => new Color(0f, 0f, 0f);
		public static Color white => new Color(1f, 1f, 1f);
	}

	public static class Mathf
	{
		public static float Max(float a, float b) => Math.Max(a, b);
		public static int Max(int a, int b) => Math.Max(a, b);
		public static float Abs(float f) => Math.Abs(f);
		public static float Sign(float f) => (f >= 0f) ? 1f : -1f;
		public static float Exp(float power) => (float)Math.Exp(power);
		public static int RoundToInt(float f) => (int)Math.Round(f);
		/// <summary>
		/// When min is above max this gives max, whereas Unity's Mathf.Clamp gives min for a value
		/// below min.
		/// </summary>
		public static float Clamp(float value, float min, float max) => Math.Min(Math.Max(value, min), max);
		public static float Clamp01(float value) => Clamp(value, 0f, 1f);
		public static float Lerp(float a, float b, float t) => a + (b - a) * Clamp01(t);
	}
}
