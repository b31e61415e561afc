using UnityEngine;

/// <summary>
/// Drives the player's train from its throttle and keeps the AI trains within hearing sounding.
/// </summary>
public class PlayerTrainManager : MonoBehaviour {
	public int train_id;
	public int no_of_compartments;
	public int[] compartment_id;
	public float train_length;
	public static float maxspeed;
	// The train's child middle_compartment*2 is its middle coach body.
	public static int middle_compartment;
	// An object on the tail coach.
	public static GameObject last;
	public TrainSoundManager soundManager;
	public float throttle;
	public float speed;
	TrainController trainController;

	void Start () {
		trainController = GetComponent<TrainController>();
		trainController.isPlayer = true;
		// Coach k's body is child 2k+2; the tail coach follows the no_of_compartments others.
		middle_compartment = no_of_compartments / 2 + 1;
		last = transform.parent.GetChild(2 * no_of_compartments + 2).FindChild("campos3").gameObject;
		soundManager = ((GameObject) Instantiate(Resources.Load("trainsoundmanager"))).GetComponent<TrainSoundManager>();
		soundManager.gameObject.transform.parent = this.transform;
		soundManager.gameObject.transform.localPosition = Vector3.zero;
		soundManager.gameObject.transform.localEulerAngles = Vector3.zero;
	}

	void Update () {
		float target_speed = throttle * maxspeed;
		if (speed > target_speed)
			speed = Mathf.Max(target_speed, speed - Time.deltaTime * 16);
		else if (speed < target_speed)
			speed = Mathf.Min(target_speed, speed + Time.deltaTime * 2);
		trainController.current_speed = trainController.direction == Direction.forward ? speed * 0.205f : -speed * 0.205f;
		trainController.MyUpdate(true);
		soundManager.speed = speed / 200f;

		for (int i = 0; i < Game.AITrains.Count; i++) {
			if (Game.AITrains[i]) {
				float distance = (Game.AITrains[i].transform.position - transform.position).magnitude;
				Game.AITrains[i].GetComponent<AITrainManager>().soundActiveFunc(distance < 150);
			}
		}
	}
}
