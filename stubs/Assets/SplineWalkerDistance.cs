// Stand-in for the Curvy spline asset's SplineWalkerDistance: keeps an object at a distance along a
// spline. Distance holds any value, even past either end; setting it places the object at the
// clamped point of Spline, facing the spline's direction there. Start copies InitialDistance to
// Distance (the game sets InitialDistance right after Instantiate). There is no Update: the owner
// (CompartmentController / TrainController) calls doUpdate, which moves Distance by
// Speed × Time.deltaTime. With no Spline, placing does nothing. FastInterpolation is only kept.
using UnityEngine;

public class SplineWalkerDistance : MonoBehaviour
{
	public CurvySplineBase Spline;
	public float InitialDistance;
	/// <summary>Units per second along the spline, signed.</summary>
	public float Speed;
	public bool FastInterpolation;

	float mDistance;

	public float Distance
	{
		get { return mDistance; }
		set
		{
			mDistance = value;
			Place();
		}
	}

	void Start()
	{
		Distance = InitialDistance;
	}

	public void doUpdate()
	{
		Distance = mDistance + Speed * Time.deltaTime;
	}

	void Place()
	{
		if (Spline == null) return;
		transform.position = Spline.DistanceToPoint(mDistance);
		transform.rotation = Quaternion.LookRotation(Spline.DistanceToTangent(mDistance));
	}
}
