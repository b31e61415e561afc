// Stand-in for the Curvy spline asset's base class CurvySplineBase: what a walker needs from any
// spline. The only concrete spline here is CurvySpline (a polyline, see CurvySpline.cs); this base
// is a spline of length 0 sitting at its object's position.
using UnityEngine;

public class CurvySplineBase : MonoBehaviour
{
	/// <summary>Length of the spline in world units.</summary>
	public virtual float Length { get { return 0f; } }

	/// <summary>World point at distance along the spline, distance clamped to [0, Length].</summary>
	public virtual Vector3 DistanceToPoint(float distance)
	{
		return transform.position;
	}

	/// <summary>Unit direction of travel at distance, distance clamped to [0, Length].</summary>
	public virtual Vector3 DistanceToTangent(float distance)
	{
		return new Vector3(0f, 0f, 1f);
	}
}
