// Stand-in for the Unity engine (headless): Mathf, Random, Rect, Bounds, Ray, Plane and GeometryUtility with Unity's definitions.
using System;

namespace UnityEngine
{
	public static class Mathf
	{
		public const float PI = (float)Math.PI;
		public const float Deg2Rad = PI / 180f;
		public const float Rad2Deg = 180f / PI;

		public static float Abs(float f) => Math.Abs(f);
		public static int Abs(int v) => Math.Abs(v);
		public static float Sin(float f) => (float)Math.Sin(f);
		public static float Cos(float f) => (float)Math.Cos(f);
		public static float Tan(float f) => (float)Math.Tan(f);
		public static float Atan2(float y, float x) => (float)Math.Atan2(y, x);
		public static float Sqrt(float f) => (float)Math.Sqrt(f);
		public static float Log10(float f) => (float)Math.Log10(f);
		public static float Ceil(float f) => (float)Math.Ceiling(f);
		public static int CeilToInt(float f) => (int)Math.Ceiling(f);
		public static int FloorToInt(float f) => (int)Math.Floor(f);
		public static float Round(float f) => (float)Math.Round(f);
		public static int RoundToInt(float f) => (int)Math.Round(f);
		public static float Sign(float f) => f >= 0f ? 1f : -1f;
		public static float Min(float a, float b) => a < b ? a : b;
		public static int Min(int a, int b) => a < b ? a : b;
		public static float Max(float a, float b) => a > b ? a : b;
		public static int Max(int a, int b) => a > b ? a : b;
		public static float Clamp(float value, float min, float max) => value < min ? min : value > max ? max : value;
		public static int Clamp(int value, int min, int max) => value < min ? min : value > max ? max : value;
		public static float Clamp01(float value) => value < 0f ? 0f : value > 1f ? 1f : value;
		public static float Lerp(float a, float b, float t) => a + (b - a) * Clamp01(t);
		public static float InverseLerp(float a, float b, float value) => a != b ? Clamp01((value - a) / (b - a)) : 0f;

		static float Repeat(float t, float length) => Clamp(t - (float)Math.Floor(t / length) * length, 0f, length);

		public static float DeltaAngle(float current, float target)
		{
			float d = Repeat(target - current, 360f);
			return d > 180f ? d - 360f : d;
		}

		public static float LerpAngle(float a, float b, float t) => a + DeltaAngle(a, b) * Clamp01(t);

		public static float MoveTowards(float current, float target, float maxDelta) =>
			Math.Abs(target - current) <= maxDelta ? target : current + Sign(target - current) * maxDelta;

		public static float MoveTowardsAngle(float current, float target, float maxDelta)
		{
			float d = DeltaAngle(current, target);
			return -maxDelta < d && d < maxDelta ? target : MoveTowards(current, current + d, maxDelta);
		}

		public static float SmoothDamp(float current, float target, ref float currentVelocity, float smoothTime, float maxSpeed) =>
			SmoothDamp(current, target, ref currentVelocity, smoothTime, maxSpeed, Time.deltaTime);

		public static float SmoothDamp(float current, float target, ref float currentVelocity, float smoothTime, float maxSpeed, float deltaTime)
		{
			smoothTime = Max(0.0001f, smoothTime);
			float omega = 2f / smoothTime, x = omega * deltaTime;
			float exp = 1f / (1f + x + 0.48f * x * x + 0.235f * x * x * x);
			float change = current - target, originalTo = target, maxChange = maxSpeed * smoothTime;
			change = Clamp(change, -maxChange, maxChange);
			target = current - change;
			float temp = (currentVelocity + omega * change) * deltaTime;
			currentVelocity = (currentVelocity - omega * temp) * exp;
			float output = target + (change + temp) * exp;
			if (originalTo - current > 0f == output > originalTo)
			{
				output = originalTo;
				currentVelocity = deltaTime > 0f ? (output - originalTo) / deltaTime : 0f;
			}
			return output;
		}
	}

	public static class Random
	{
		static int seedValue;
		/// <summary>
		/// Numbers come from System.Random, so a given seed yields other values than Unity's
		/// generator does, and a run that never sets a seed starts from 0 each time, where Unity
		/// picks a random seed at startup.
		/// </summary>
		static System.Random rng = new System.Random(0);
		// UNITY_RANDOM_SEED (set by the tests) takes the place of every seed given, the game's own from the clock too, so a run repeats.
		static readonly int? fixedSeed = int.TryParse(Environment.GetEnvironmentVariable("UNITY_RANDOM_SEED"), out int s) ? s : null;

		public static int seed { get => seedValue; set { seedValue = value; rng = new System.Random(fixedSeed ?? value); } }
		public static float value => (float)(rng.Next(0x1000001) / (double)0x1000000);
		public static float Range(float min, float max) => min + (max - min) * value;
		public static int Range(int min, int max) => max > min ? min + rng.Next(max - min) : min;
	}

	public struct Rect
	{
		float m_x, m_y, m_w, m_h;

		public Rect(float x, float y, float width, float height) { m_x = x; m_y = y; m_w = width; m_h = height; }

		public float x { get => m_x; set => m_x = value; }
		public float y { get => m_y; set => m_y = value; }
		public float width { get => m_w; set => m_w = value; }
		public float height { get => m_h; set => m_h = value; }
		public float xMin { get => m_x; set { float xmax = xMax; m_x = value; m_w = xmax - m_x; } }
		public float yMin { get => m_y; set { float ymax = yMax; m_y = value; m_h = ymax - m_y; } }
		public float xMax { get => m_x + m_w; set => m_w = value - m_x; }
		public float yMax { get => m_y + m_h; set => m_h = value - m_y; }
		public Vector2 center { get => new Vector2(m_x + m_w / 2f, m_y + m_h / 2f); set { m_x = value.x - m_w / 2f; m_y = value.y - m_h / 2f; } }
		public Vector2 size { get => new Vector2(m_w, m_h); set { m_w = value.x; m_h = value.y; } }

		public void Set(float x, float y, float width, float height) { m_x = x; m_y = y; m_w = width; m_h = height; }
		public bool Contains(Vector2 point) => point.x >= xMin && point.x < xMax && point.y >= yMin && point.y < yMax;
		public bool Overlaps(Rect other) => other.xMax > xMin && other.xMin < xMax && other.yMax > yMin && other.yMin < yMax;

		public static bool operator ==(Rect a, Rect b) => a.m_x == b.m_x && a.m_y == b.m_y && a.m_w == b.m_w && a.m_h == b.m_h;
		public static bool operator !=(Rect a, Rect b) => !(a == b);
		public override bool Equals(object o) => o is Rect r && this == r;
		public override int GetHashCode() => HashCode.Combine(m_x, m_y, m_w, m_h);
	}

	public struct Bounds
	{
		Vector3 m_center, m_extents;

		public Bounds(Vector3 center, Vector3 size) { m_center = center; m_extents = size * 0.5f; }

		public Vector3 center { get => m_center; set => m_center = value; }
		public Vector3 size { get => m_extents * 2f; set => m_extents = value * 0.5f; }
		public Vector3 extents { get => m_extents; set => m_extents = value; }
		internal Vector3 min => m_center - m_extents;
		internal Vector3 max => m_center + m_extents;

		public Vector3 ClosestPoint(Vector3 point)
		{
			Vector3 lo = min, hi = max;
			return new Vector3(Mathf.Clamp(point.x, lo.x, hi.x), Mathf.Clamp(point.y, lo.y, hi.y), Mathf.Clamp(point.z, lo.z, hi.z));
		}

		public float SqrDistance(Vector3 point) => (ClosestPoint(point) - point).sqrMagnitude;

		internal static Bounds FromMinMax(Vector3 lo, Vector3 hi) => new Bounds((lo + hi) * 0.5f, hi - lo);
	}

	public struct Ray
	{
		Vector3 m_origin, m_direction;

		public Ray(Vector3 origin, Vector3 direction) { m_origin = origin; m_direction = direction.normalized; }

		public Vector3 GetPoint(float distance) => m_origin + m_direction * distance;
	}

	public struct Plane
	{
		Vector3 m_normal;
		float m_distance;

		public Plane(Vector3 inNormal, Vector3 inPoint) { m_normal = inNormal.normalized; m_distance = -Vector3.Dot(m_normal, inPoint); }

		internal Vector3 normal => m_normal;
		internal float distance => m_distance;
	}

	public static class GeometryUtility
	{
		// Planes of an orthographic camera's view box, normals inward, in Unity's order: left, right, bottom, top, near, far.
		public static Plane[] CalculateFrustumPlanes(Camera camera)
		{
			// The camera's orthographic flag is never read, so a perspective camera gets the same
			// box here, while Unity gives it the sloped planes of its frustum.
			Transform t = camera.transform;
			Vector3 p = t.position, r = t.rotation * Vector3.right, u = t.rotation * Vector3.up, f = t.rotation * Vector3.forward;
			float hh = camera.orthographicSize, hw = hh * camera.aspect;
			return new[] {
				new Plane(r, p - r * hw), new Plane(-r, p + r * hw), new Plane(u, p - u * hh), new Plane(-u, p + u * hh),
				new Plane(f, p + f * camera.nearClipPlane), new Plane(-f, p + f * camera.farClipPlane) };
		}

		public static bool TestPlanesAABB(Plane[] planes, Bounds bounds)
		{
			Vector3 c = bounds.center, e = bounds.extents;
			foreach (Plane pl in planes)
			{
				Vector3 n = pl.normal;
				if (n.x * c.x + n.y * c.y + n.z * c.z + Math.Abs(n.x) * e.x + Math.Abs(n.y) * e.y + Math.Abs(n.z) * e.z + pl.distance < 0f) return false;
			}
			return true;
		}
	}
}
