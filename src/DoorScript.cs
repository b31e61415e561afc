/*
 * Swings a door about its local z axis over several frames, adding or subtracting speed degrees
 * each frame until the angle is within one step of its target, then snapping to the target. The
 * clockwise and right flags pick one of four open/close angle pairs: 270/180, 90/0, 90/180 and
 * 270/0. OpenDoor and CloseDoor only start the coroutines, and they pass any exception raised
 * while starting them to FeatureManager.handleException.
 */
using UnityEngine;
using System.Collections;

public class DoorScript : MonoBehaviour {


	public bool clockwise;
	public bool right;
	public float speed;
	// Use this for initialization
	void Start () {
		// This overrides any inspector value, so every door turns 2 degrees per frame.
		speed = 2.0f;
	}
	

	public void OpenDoor(){
		try{
			StartCoroutine(OpenDoorRoutine());
		}catch(System.Exception e){
			FeatureManager.handleException(e.StackTrace.ToString());
		}
	}

	public void CloseDoor(){
		try{
			StartCoroutine (CloseDoorRoutine());
		}catch(System.Exception e){
			FeatureManager.handleException(e.StackTrace.ToString());
		}
	}

	IEnumerator OpenDoorRoutine(){
		if(clockwise){
			if(right){
				// With speed 2 and a door closed at 180, z climbs 180, 182 … 268, stops because
				// 268 is not below 268, and then snaps to 270.
				while(transform.localEulerAngles.z<270.0f - speed){
					transform.localEulerAngles = new Vector3(transform.localEulerAngles.x, transform.localEulerAngles.y, transform.localEulerAngles.z + speed);
					yield return null;
				}
				transform.localEulerAngles = new Vector3(transform.localEulerAngles.x, transform.localEulerAngles.y, 270.0f);
			}else{
				while(transform.localEulerAngles.z<90.0f - speed){
					transform.localEulerAngles = new Vector3(transform.localEulerAngles.x, transform.localEulerAngles.y, transform.localEulerAngles.z + speed);
					yield return null;
				}
				transform.localEulerAngles = new Vector3(transform.localEulerAngles.x, transform.localEulerAngles.y, 90.0f);
			}
		}
		if(!clockwise){
			if(right){
				while(transform.localEulerAngles.z>90.0f + speed){
					transform.localEulerAngles = new Vector3(transform.localEulerAngles.x, transform.localEulerAngles.y, transform.localEulerAngles.z - speed);
					yield return null;
				}
				transform.localEulerAngles = new Vector3(transform.localEulerAngles.x, transform.localEulerAngles.y, 90.0f);
			}else{
				// localEulerAngles reports z between 0 and 360, so a closed door at 0 would fail
				// the test at once and jump straight to 270; starting at 358 lets the countdown to
				// 270 run.
				transform.localEulerAngles = new Vector3(transform.localEulerAngles.x, transform.localEulerAngles.y, 358.0f);
				while(transform.localEulerAngles.z>270.0f + speed){
					transform.localEulerAngles = new Vector3(transform.localEulerAngles.x, transform.localEulerAngles.y, transform.localEulerAngles.z - speed);
					yield return null;
				}
				transform.localEulerAngles = new Vector3(transform.localEulerAngles.x, transform.localEulerAngles.y, 270.0f);
			}
		}	
	}

	IEnumerator CloseDoorRoutine(){
		if(clockwise){
			if(right){
				while(transform.localEulerAngles.z>180.0f + speed){
					transform.localEulerAngles = new Vector3(transform.localEulerAngles.x, transform.localEulerAngles.y, transform.localEulerAngles.z - speed);
					yield return null;
				}
				transform.localEulerAngles = new Vector3(transform.localEulerAngles.x, transform.localEulerAngles.y, 180.0f);
			}else{
				while(transform.localEulerAngles.z>0.0f+ speed){
					transform.localEulerAngles = new Vector3(transform.localEulerAngles.x, transform.localEulerAngles.y, transform.localEulerAngles.z - speed);
					yield return null;
				}
				transform.localEulerAngles = new Vector3(transform.localEulerAngles.x, transform.localEulerAngles.y, 0.0f);
			}
		}
		if(!clockwise){
			if(right){
				while(transform.localEulerAngles.z<180.0f - speed){
					transform.localEulerAngles = new Vector3(transform.localEulerAngles.x, transform.localEulerAngles.y, transform.localEulerAngles.z + speed);
					yield return null;
				}
				transform.localEulerAngles = new Vector3(transform.localEulerAngles.x, transform.localEulerAngles.y, 180.0f);
			}else{
				// The count goes up to 355 minus speed rather than 360, because z wraps back to 0
				// once it passes 360, which would restart the loop; the final value of 0 is the
				// same angle as 360.
				while(transform.localEulerAngles.z< 355.0f - speed){
					transform.localEulerAngles = new Vector3(transform.localEulerAngles.x, transform.localEulerAngles.y, transform.localEulerAngles.z + speed);
					yield return null;
				}
				transform.localEulerAngles = new Vector3(transform.localEulerAngles.x, transform.localEulerAngles.y, 0.0f);
			}
		}
	}
}
