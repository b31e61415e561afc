// Stand-in for Unity's standard-assets camera script SmoothFollow: each LateUpdate, when target is
// set, the object moves toward a spot `distance` behind its target (along the target's yaw) and
// `height` above it; the yaw follows damped by rotationDamping × Time.deltaTime and the height by
// heightDamping × Time.deltaTime, the distance is applied at once; then the object looks at the target.
using UnityEngine;

public class SmoothFollow : MonoBehaviour
{
	public Transform target;
	public float distance = 10.0f;
	public float height = 5.0f;
	public float heightDamping = 2.0f;
	public float rotationDamping = 3.0f;

	void LateUpdate()
	{
		if (target == null) return;

		float wantedRotationAngle = target.eulerAngles.y;
		float wantedHeight = target.position.y + height;

		float currentRotationAngle = Mathf.LerpAngle(transform.eulerAngles.y, wantedRotationAngle, rotationDamping * Time.deltaTime);
		float currentHeight = Mathf.Lerp(transform.position.y, wantedHeight, heightDamping * Time.deltaTime);

		Vector3 back = Quaternion.Euler(0f, currentRotationAngle, 0f) * Vector3.forward * distance;
		Vector3 pos = target.position - back;
		transform.position = new Vector3(pos.x, currentHeight, pos.z);

		transform.LookAt(target);
	}
}
