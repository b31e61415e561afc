// Stand-in for the Curvy spline asset's CurvySpline: here a polyline (straight segments) through
// control points that the scene gives.
//
// Scene set-up: fill the public field `points` with the control points in WORLD coordinates, in the
// order of travel (distance 0 is points[0]); the object's own transform is not applied. Points may be
// changed at any time; Length and placement are computed from the current array.
//   var s = go.AddComponent<CurvySpline>(); s.points = new[] { new Vector3(0,0,0), new Vector3(0,0,100) };
// Length: sum of the segments. DistanceToPoint / DistanceToTangent clamp the distance to [0, Length].
// No points: like the base (a point at the object, length 0); one point: that point.
using UnityEngine;

public class CurvySpline : CurvySplineBase
{
	/// <summary>Control points in world coordinates, in the order of travel.</summary>
	public Vector3[] points = new Vector3[0];

	public override float Length
	{
		get
		{
			float sum = 0f;
			if (points == null) return sum;
			for (int i = 1; i < points.Length; i++)
				sum += (points[i] - points[i - 1]).magnitude;
			return sum;
		}
	}

	public override Vector3 DistanceToPoint(float distance)
	{
		if (points == null || points.Length == 0) return base.DistanceToPoint(distance);
		int seg;
		float along;
		if (!Locate(distance, out seg, out along)) return points[0];
		Vector3 a = points[seg], b = points[seg + 1];
		float len = (b - a).magnitude;
		float t = len > 0f ? along / len : 0f;
		return a + (b - a) * t;
	}

	public override Vector3 DistanceToTangent(float distance)
	{
		if (points == null || points.Length < 2) return base.DistanceToTangent(distance);
		int seg;
		float along;
		if (!Locate(distance, out seg, out along)) return base.DistanceToTangent(distance);
		Vector3 d = points[seg + 1] - points[seg];
		return d.normalized;
	}

	/// <summary>
	/// Finds the segment of non-zero length holding the clamped distance (at a joint, the segment that
	/// starts there; at the end, the last one) and the distance along it. False when every segment is
	/// of length 0.
	/// </summary>
	bool Locate(float distance, out int seg, out float along)
	{
		seg = -1;
		along = 0f;
		if (distance < 0f) distance = 0f;
		float start = 0f;
		for (int i = 0; i + 1 < points.Length; i++)
		{
			float len = (points[i + 1] - points[i]).magnitude;
			if (len <= 0f) continue;
			seg = i;
			along = distance - start;
			if (along < len) return true;
			start += len;
		}
		if (seg < 0) return false;
		// Past the end: the end of the last segment.
		along = (points[seg + 1] - points[seg]).magnitude;
		return true;
	}
}
