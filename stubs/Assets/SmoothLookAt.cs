// Stand-in for Unity's standard-assets camera script SmoothLookAt: each LateUpdate, when target is
// set, the object turns toward its target: with smooth, its pitch and yaw move the short way round by
// damping × Time.deltaTime of what is left (roll eases to 0); without, it faces the target at once.
using UnityEngine;

public class SmoothLookAt : MonoBehaviour
{
	public Transform target;
	public float damping = 6.0f;
	public bool smooth = true;

	void LateUpdate()
	{
		if (target == null) return;
		if (!smooth)
		{
			AssetsMath.LookAt(transform, target.position);
			return;
		}
		Vector3? wanted = AssetsMath.LookAngles(target.position - transform.position);
		if (!wanted.HasValue) return;
		Vector3 now = transform.eulerAngles;
		float t = damping * Time.deltaTime;
		transform.eulerAngles = new Vector3(
			AssetsMath.LerpAngle(now.x, wanted.Value.x, t),
			AssetsMath.LerpAngle(now.y, wanted.Value.y, t),
			AssetsMath.LerpAngle(now.z, 0f, t));
	}
}
