// Stand-in for Unity's standard-assets camera script SmoothLookAt: each LateUpdate, when target is
// set, the object turns toward its target: with smooth, by damping × Time.deltaTime of what is left;
// without, it faces the target at once.
using UnityEngine;

public class SmoothLookAt : MonoBehaviour
{
	public Transform target;
	public float damping = 6.0f;
	public bool smooth = true;

	void LateUpdate()
	{
		if (target == null) return;
		if (smooth)
			transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(target.position - transform.position), damping * Time.deltaTime);
		else
			transform.LookAt(target);
	}
}
