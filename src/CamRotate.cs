using UnityEngine;

/// <summary>
/// Turns the camera with a one-finger drag, kept within the limits.
/// </summary>
public class CamRotate : MonoBehaviour {
	public float xMinLimit;
	public float xMaxLimit;
	public float yMinLimit;
	public float yMaxLimit;
	public float speed = 0.2f;
	float x;
	float y;

	void Update () {
		if (Input.touchCount == 1) {
			Touch touch = Input.GetTouch(0);
			x = Mathf.Clamp(x + touch.deltaPosition.x * speed, xMinLimit, xMaxLimit);
			y = Mathf.Clamp(y - touch.deltaPosition.y * speed, yMinLimit, yMaxLimit);
			transform.localEulerAngles = new Vector3(y, x, 0);
		}
	}
}
