/*
 * Holds a coach's length, two wheel positions, an offset and whether it is a passenger or goods
 * coach.
 */
using UnityEngine;

public class TrainLength : MonoBehaviour {
	public enum CoachType { passenger = 1, goods = 2 }

	public float length;
	public float wheel_pos1;
	public float wheel_pos2;
	public float offset;
	public CoachType coachType;
}
