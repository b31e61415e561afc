using UnityEngine;
using System.Collections;

/// <summary>
/// Drives the player's train from its throttle, keeps the AI trains within hearing sounding and
/// moves the trip on to its next station when the train stands at its target platform.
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
	bool at_station;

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
		if (!at_station && trainController.is_item_exist[2])
			CheckForStation();
	}

	/// <summary>
	/// At rest within 50 units of the target platform ahead, facing it, as
	/// AITrainManager.CheckForStation.
	/// </summary>
	void CheckForStation () {
		TrackItem station = trainController.track_item[2];
		StationController sc = station.GetComponent<StationController>();
		if (sc.direction == trainController.direction && sc.station_id == trainController.target_station
			&& Mathf.Abs(station.track_position - trainController.current_position) < 50 && speed < 1)
			StartCoroutine(NextStation());
	}

	/// <summary>
	/// At the trip's last station says so and stays there; otherwise drops the route, as
	/// AITrainManager.ReRoute, and targets the trip's next station, announcing its route as
	/// Game.SpawnPlayer does.
	/// </summary>
	IEnumerator NextStation () {
		at_station = true;
		if (Game.next_station_index + 1 >= Game.total_target_stations) {
			Game.messagingSystem.LastStation();
			yield break;
		}
		GameController.trackManager.unsubscribeAll(trainController);
		trainController.FlushNextTrackItems();
		trainController.target_station = Game.gameData.stations[++Game.next_station_index];
		while (trainController.pathFinder.selected_path == null)
			yield return null;
		Game.messagingSystem.PathFound(true);
		Game.target_station = trainController.pathFinder.selected_path.path[trainController.pathFinder.selected_path.path.Count - 1];
		at_station = false;
	}
}
