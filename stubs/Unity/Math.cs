// Stand-in for the Unity engine (UnityEngine): the value types and math helpers that the scripts
// use, and a seedable Random.
using System;

namespace UnityEngine
{
	[Serializable]
	public struct Vector2
	{
		public float x, y;

		public Vector2(float _x, float _y) { x = _x; y = _y; }

		public static Vector2 one => new Vector2(1f, 1f);
		public static Vector2 operator *(float _d, Vector2 _a) => new Vector2(_a.x * _d, _a.y * _d);
		public static implicit operator Vector3(Vector2 _v) => new Vector3(_v.x, _v.y, 0f);
		public static implicit operator Vector2(Vector3 _v) => new Vector2(_v.x, _v.y);
	}

	[Serializable]
	public struct Vector3
	{
		public float x, y, z;

		public Vector3(float _x, float _y, float _z) { x = _x; y = _y; z = _z; }
		public Vector3(float _x, float _y) : this(_x, _y, 0f) { }

		public static Vector3 zero => new Vector3(0f, 0f, 0f);
		public static Vector3 one => new Vector3(1f, 1f, 1f);
		public static Vector3 up => new Vector3(0f, 1f, 0f);
		public static Vector3 down => new Vector3(0f, -1f, 0f);
		public static Vector3 left => new Vector3(-1f, 0f, 0f);
		public static Vector3 right => new Vector3(1f, 0f, 0f);
		public static Vector3 forward => new Vector3(0f, 0f, 1f);
		public static Vector3 back => new Vector3(0f, 0f, -1f);

		public float magnitude => (float)Math.Sqrt(x * x + y * y + z * z);
		public Vector3 normalized => magnitude > 1e-5f ? this / magnitude : zero;

		public static Vector3 LerpUnclamped(Vector3 _a, Vector3 _b, float _t) => _a + (_b - _a) * _t;
		public static Vector3 operator +(Vector3 _a, Vector3 _b) => new Vector3(_a.x + _b.x, _a.y + _b.y, _a.z + _b.z);
		public static Vector3 operator -(Vector3 _a, Vector3 _b) => new Vector3(_a.x - _b.x, _a.y - _b.y, _a.z - _b.z);
		public static Vector3 operator *(Vector3 _a, float _d) => new Vector3(_a.x * _d, _a.y * _d, _a.z * _d);
		public static Vector3 operator *(float _d, Vector3 _a) => _a * _d;
		public static Vector3 operator /(Vector3 _a, float _d) => new Vector3(_a.x / _d, _a.y / _d, _a.z / _d);
	}

	/// <summary>
	/// Kept as Euler angles in degrees; rotating a vector turns it about Z, then Y, then X.
	/// </summary>
	[Serializable]
	public struct Quaternion
	{
		Vector3 euler;

		public static Quaternion identity => new Quaternion();
		/// <summary>
		/// Angles come back as they were set, where Unity's eulerAngles converts each one into 0 to
		/// 360 degrees.
		/// </summary>
		public Vector3 eulerAngles => euler;
		public static Quaternion Euler(Vector3 _euler) => new Quaternion { euler = _euler };

		/// <summary>
		/// Unity turns a vector about Z, then X, then Y; here Y comes before X, so with both of
		/// those angles nonzero the result differs from the engine's.
		/// </summary>
		public static Vector3 operator *(Quaternion _q, Vector3 _v)
		{
			double rz = _q.euler.z * Math.PI / 180.0, ry = _q.euler.y * Math.PI / 180.0, rx = _q.euler.x * Math.PI / 180.0;
			double x = _v.x * Math.Cos(rz) - _v.y * Math.Sin(rz), y = _v.x * Math.Sin(rz) + _v.y * Math.Cos(rz), z = _v.z;
			double x2 = x * Math.Cos(ry) + z * Math.Sin(ry), z2 = -x * Math.Sin(ry) + z * Math.Cos(ry);
			return new Vector3((float)x2, (float)(y * Math.Cos(rx) - z2 * Math.Sin(rx)), (float)(y * Math.Sin(rx) + z2 * Math.Cos(rx)));
		}
	}

	[Serializable]
	public struct Color
	{
		public float r, g, b, a;

		public Color(float _r, float _g, float _b, float _a) { r = _r; g = _g; b = _b; a = _a; }
		public Color(float _r, float _g, float _b) : this(_r, _g, _b, 1f) { }

		public static Color white => new Color(1f, 1f, 1f, 1f);
		public static Color black => new Color(0f, 0f, 0f, 1f);
		/// <summary>
		/// Channels are compared exactly here, while Unity's Color equality treats colours that
		/// differ by a tiny amount as equal.
		/// </summary>
		public static bool operator ==(Color _x, Color _y) => _x.r == _y.r && _x.g == _y.g && _x.b == _y.b && _x.a == _y.a;
		public static bool operator !=(Color _x, Color _y) => !(_x == _y);
		public override bool Equals(object _other) => _other is Color c && this == c;
		public override int GetHashCode() => r.GetHashCode() ^ g.GetHashCode() ^ b.GetHashCode() ^ a.GetHashCode();
	}

	[Serializable]
	public struct Bounds
	{
		public Bounds(Vector3 _center, Vector3 _size) { center = _center; size = _size; }

		public Vector3 center { get; set; }
		public Vector3 size { get; set; }
		public Vector3 extents => size * 0.5f;
	}

	[Serializable]
	public struct Rect
	{
		/// <summary>
		/// The x and y arguments are dropped and only the size is kept, unlike Unity's Rect, which
		/// also stores the position.
		/// </summary>
		public Rect(float _x, float _y, float _width, float _height) { width = _width; height = _height; }

		public float width { get; set; }
		public float height { get; set; }
	}

	public static class Mathf
	{
		public const float PI = (float)Math.PI;

		public static float Abs(float _f) => Math.Abs(_f);
		public static float Sign(float _f) => _f >= 0f ? 1f : -1f;
		public static float Min(float _a, float _b) => Math.Min(_a, _b);
		public static float Max(float _a, float _b) => Math.Max(_a, _b);
		public static float Sin(float _f) => (float)Math.Sin(_f);
		public static float Cos(float _f) => (float)Math.Cos(_f);
		public static float Sqrt(float _f) => (float)Math.Sqrt(_f);
		public static float Pow(float _f, float _p) => (float)Math.Pow(_f, _p);
		public static int CeilToInt(float _f) => (int)Math.Ceiling(_f);
		public static int FloorToInt(float _f) => (int)Math.Floor(_f);
		public static float Clamp01(float _value) => Clamp(_value, 0f, 1f);
		public static float Clamp(float _value, float _min, float _max) => _value < _min ? _min : _value > _max ? _max : _value;

		// The lower bound is checked first, so a range whose top is under its bottom returns the
		// bottom for a value beneath it, as in the engine.
		public static int Clamp(int _value, int _min, int _max) => _value < _min ? _min : _value > _max ? _max : _value;
	}

	public static class Random
	{
		static System.Random generator = new System.Random();

		public static void InitState(int _seed) => generator = new System.Random(_seed);

		/// <summary>
		/// NextDouble never returns 1, so this value lies in [0, 1), while Unity's Random.value can
		/// also be 1.
		/// </summary>
		public static float value => (float)generator.NextDouble();

		/// <summary>Both ends inclusive.</summary>
		public static float Range(float _min, float _max) => _min + (_max - _min) * value;

		/// <summary>The upper end is exclusive; an empty range returns its lower end.</summary>
		public static int Range(int _min, int _max) => _max <= _min ? _min : generator.Next(_min, _max);
	}
}
