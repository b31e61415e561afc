using UnityEngine;

/// <summary>
/// Places a body between its front marker reference[0] and rear marker reference[1], facing from
/// rear to front.
/// </summary>
public class PhysicalPosition : MonoBehaviour {
	public GameObject[] reference = new GameObject[2];

	void LateUpdate () {
		Vector3 front = reference[0].transform.position;
		Vector3 rear = reference[1].transform.position;
		transform.position = (front + rear) * 0.5f;
		if (front != rear)
			transform.rotation = Quaternion.LookRotation(front - rear);
	}
}
