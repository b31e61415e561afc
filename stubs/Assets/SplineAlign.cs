// Stand-in for the Curvy spline asset's SplineAlign: at Start, places its object at Distance along
// Spline (clamped to the spline's ends), facing the spline's direction there. The game reads Spline
// and Distance to know where a station sits. With no Spline, nothing is placed.
using UnityEngine;

public class SplineAlign : MonoBehaviour
{
	public CurvySplineBase Spline;
	public float Distance;

	void Start()
	{
		if (Spline == null) return;
		transform.position = Spline.DistanceToPoint(Distance);
		transform.rotation = Quaternion.LookRotation(Spline.DistanceToTangent(Distance));
	}
}
