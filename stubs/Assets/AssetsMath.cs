// Not a stand-in itself: a little shared math for the stand-ins in stubs/Assets (angles from
// directions and back), kept here so they need only Vector3, Transform.position and eulerAngles
// from the engine stand-in. Unity's convention: yaw about +Y (0 = facing +Z), pitch about +X
// (positive = nose down), roll 0.
using UnityEngine;

static class AssetsMath
{
	const float Rad2Deg = 57.29578f;
	const float Deg2Rad = 0.017453292f;

	/// <summary>The euler angles (pitch, yaw, 0) that face dir, as Quaternion.LookRotation would; null for a zero dir.</summary>
	public static Vector3? LookAngles(Vector3 dir)
	{
		float len = Length(dir);
		if (len < 1e-6f) return null;
		float yaw = System.MathF.Atan2(dir.x, dir.z) * Rad2Deg;
		float pitch = -System.MathF.Asin(Clamp(dir.y / len, -1f, 1f)) * Rad2Deg;
		return new Vector3(Repeat360(pitch), Repeat360(yaw), 0f);
	}

	/// <summary>Unit forward vector of a rotation Euler(pitch, yaw, 0).</summary>
	public static Vector3 Forward(float pitch, float yaw)
	{
		float p = pitch * Deg2Rad, w = yaw * Deg2Rad;
		return new Vector3(System.MathF.Cos(p) * System.MathF.Sin(w), -System.MathF.Sin(p), System.MathF.Cos(p) * System.MathF.Cos(w));
	}

	public static float Length(Vector3 v)
	{
		return System.MathF.Sqrt(v.x * v.x + v.y * v.y + v.z * v.z);
	}

	public static float Clamp(float v, float min, float max)
	{
		return v < min ? min : (v > max ? max : v);
	}

	public static float Clamp01(float v)
	{
		return Clamp(v, 0f, 1f);
	}

	public static float Lerp(float a, float b, float t)
	{
		return a + (b - a) * Clamp01(t);
	}

	/// <summary>Signed shortest difference b - a in (-180, 180].</summary>
	public static float DeltaAngle(float a, float b)
	{
		float d = Repeat360(b - a);
		return d > 180f ? d - 360f : d;
	}

	/// <summary>Lerps an angle the short way round, as Mathf.LerpAngle.</summary>
	public static float LerpAngle(float a, float b, float t)
	{
		return a + DeltaAngle(a, b) * Clamp01(t);
	}

	public static float Repeat360(float a)
	{
		float r = a % 360f;
		return r < 0f ? r + 360f : r + 0f; // + 0f turns -0 into 0
	}

	/// <summary>Turns t to face the point, keeping its position; nothing when the point is where t is.</summary>
	public static void LookAt(Transform t, Vector3 point)
	{
		Vector3? angles = LookAngles(point - t.position);
		if (angles.HasValue) t.eulerAngles = angles.Value;
	}
}
