// Stand-in for the mouse-orbit camera script (Unity's standard MouseOrbit, with a Target, a Distance
// and limits on both angles): each LateUpdate, when Target is set, the object sits Distance from its
// Target and looks at it, at yaw x and pitch y. There is no mouse here: the angles change only with a
// one-finger touch drag (Input.touchCount == 1), by deltaPosition in pixels × xSpeed/ySpeed × 0.002
// degrees; x is kept within [xMinLimit, xMaxLimit], y within [yMinLimit, yMaxLimit]. The angles start
// from the object's own rotation.
using UnityEngine;

public class MouseOrbit : MonoBehaviour
{
	public Transform Target;
	public float Distance = 10.0f;
	public float xSpeed = 250.0f;
	public float ySpeed = 120.0f;
	public float xMinLimit = -360f;
	public float xMaxLimit = 360f;
	public float yMinLimit = -20f;
	public float yMaxLimit = 80f;

	float x;
	float y;

	void Start()
	{
		Vector3 angles = transform.eulerAngles;
		x = angles.y;
		y = angles.x;
	}

	void LateUpdate()
	{
		if (Target == null) return;

		if (Input.touchCount == 1)
		{
			Vector2 delta = Input.GetTouch(0).deltaPosition;
			x += delta.x * xSpeed * 0.002f;
			y -= delta.y * ySpeed * 0.002f;
		}
		x = ClampAngle(x, xMinLimit, xMaxLimit);
		y = ClampAngle(y, yMinLimit, yMaxLimit);

		transform.rotation = Quaternion.Euler(y, x, 0f);
		transform.position = Target.position - transform.rotation * Vector3.forward * Distance;
	}

	static float ClampAngle(float angle, float min, float max)
	{
		if (angle < -360f) angle += 360f;
		if (angle > 360f) angle -= 360f;
		return Mathf.Clamp(angle, min, max);
	}
}
