using UnityEngine;

/// <summary>
/// Drives a train's engine marker along its spline, watches the nearest item ahead of each kind
/// (0 crossover end, 1 speed limit, 2 station, 3 signal), reacts when it passes one and moves the
/// carriage markers behind it.
/// </summary>
public class TrainController : MonoBehaviour {
	public int target_station;
	public TrainPathFinder pathFinder;
	public Direction direction;
	public TrackItem[] connected_items = new TrackItem[2];
	public float current_speed;
	public float current_position;
	public CurvySpline current_track;
	public bool is_connecting_spline = false;
	public Direction connecting_spline_direction;
	public ConnectingTrack connectingTrack;
	public bool[] is_item_exist = new bool[4];
	public TrackItem[] track_item = new TrackItem[4];
	public bool isLog;
	public bool isPlayer;
	public bool isReverse;
	public string expressName;
	// The target at which the train was stopped to wait for its next one (isReverse).
	int reached_station;
	public string[] trainName = { "Sunrise Express", "Harbour Mail", "Valley Queen", "Hill Flyer", "River Link Express",
		"Desert Arrow", "Lake Shore Express", "Monsoon Mail", "Golden Plains Express", "Night Owl Mail" };
	public string[] freightTrainName = { "Coal Freight", "Grain Freight", "Cement Freight", "Steel Freight", "Salt Freight",
		"Timber Freight", "Oil Freight", "Cotton Freight", "Fruit Freight", "Container Freight" };

	SplineWalkerDistance mysplinewalkerdistance;

	void Start () {
		mysplinewalkerdistance = GetComponent<SplineWalkerDistance>();
		pathFinder = GetComponent<TrainPathFinder>();
		current_track = (CurvySpline)mysplinewalkerdistance.Spline;
		current_position = mysplinewalkerdistance.Distance;
		if (connected_items[1] != null)
			connected_items[1].GetComponent<CompartmentController>().init(this);
	}

	/// <summary>
	/// One frame of the train: the engine moves on its own walker, the markers behind follow it by
	/// the distance it moved.
	/// </summary>
	public void MyUpdate(bool isActive = true) {
		// CrashManager disables the controller: the wrecked train no longer runs on the track.
		if (!enabled)
			return;
		// Given its next target, a train that waited at the last one searches for a route again.
		if (isReverse && target_station != reached_station) {
			isReverse = false;
			pathFinder.refreshState = RefreshState.refresh_needed;
		}
		TrackItem own = GetComponent<TrackItem>();
		if (is_connecting_spline)
			mysplinewalkerdistance.Speed = connecting_spline_direction == Direction.forward ? Mathf.Abs(current_speed) : -Mathf.Abs(current_speed);
		else
			mysplinewalkerdistance.Speed = current_speed;
		mysplinewalkerdistance.doUpdate();
		current_position = mysplinewalkerdistance.Distance;

		if (is_connecting_spline) {
			if (connecting_spline_direction == Direction.forward && current_position >= current_track.Length)
				changedTrack(Direction.forward, current_position - current_track.Length);
			else if (connecting_spline_direction == Direction.backward && current_position <= 0)
				changedTrack(Direction.backward, -current_position);
		} else {
			for (int k = 0; k < 4 && !is_connecting_spline; k++) {
				if (is_item_exist[k] && distanceAhead(track_item[k]) <= 0) {
					TrackItem item = track_item[k];
					own.track_position = current_position;
					GameController.trackManager.removeTrackItem(own);
					GameController.trackManager.AddTrackItem(own);
					if (item.trackItemType == TrackItemType.trackchange)
						changeTrack(item);
					else
						pathFinder.track_item_crossed(item, own);
				}
			}
		}
		if (!is_connecting_spline) {
			own.track_position = current_position;
			own.connected_track = current_track;
		}
		detectNextTrackItems();

		float diff = Mathf.Abs(current_speed) * Time.deltaTime;
		TrackItem next = connected_items[1];
		while (next != null) {
			CompartmentController cc = next.GetComponent<CompartmentController>();
			cc.Drive(current_speed);
			cc.MyUpdate(isActive, diff);
			next = cc.connected_items[1];
		}
	}

	/// <summary>
	/// How far the item lies ahead in the direction of travel; zero or negative once passed.
	/// </summary>
	float distanceAhead(TrackItem item) {
		if (direction == Direction.forward)
			return item.track_position - current_position;
		return current_position - item.track_position;
	}

	/// <summary>
	/// Enters the crossover's spline when the train travels the way that end allows and the switch
	/// is set or forced, as CompartmentController.changeTrack does.
	/// </summary>
	void changeTrack(TrackItem _ti) {
		int _index = _ti.gameObject.name == "CP000" ? 0 : 1;
		ConnectingTrack ct = _ti.transform.parent.GetComponent<ConnectingTrack>();
		if (direction != ct.directionCompatible[_index] || !(ct.switchTracks || ct.force_change[_index]))
			return;
		float gap = Mathf.Max(Mathf.Abs(current_position - _ti.track_position), 0.01f);
		connectingTrack = ct;
		is_connecting_spline = true;
		GameController.trackManager.removeTrackItem(GetComponent<TrackItem>());
		current_track = ct.spline;
		mysplinewalkerdistance.Spline = current_track;
		if (_index == 0) {
			connecting_spline_direction = Direction.forward;
			mysplinewalkerdistance.Distance = gap;
		} else {
			connecting_spline_direction = Direction.backward;
			mysplinewalkerdistance.Distance = current_track.Length - gap;
		}
		current_position = mysplinewalkerdistance.Distance;
	}

	/// <summary>
	/// Leaves the crossover's spline at its end onto that end's main track, offset by the overshoot.
	/// </summary>
	void changedTrack(Direction _d, float offset) {
		TrackItem end = connectingTrack.connectedTrackItems[_d == Direction.forward ? 1 : 0];
		current_track = end.connected_track;
		mysplinewalkerdistance.Spline = current_track;
		if (connectingTrack.isSwappedDirection)
			direction = direction == Direction.forward ? Direction.backward : Direction.forward;
		mysplinewalkerdistance.Distance = direction == Direction.forward ? end.track_position + offset : end.track_position - offset;
		current_position = mysplinewalkerdistance.Distance;
		TrackItem own = GetComponent<TrackItem>();
		own.connected_track = current_track;
		own.track_position = current_position;
		GameController.trackManager.AddTrackItem(own);
		is_connecting_spline = false;
		connectingTrack = null;
	}

	/// <summary>
	/// Finds the nearest item ahead on the current track of each kind.
	/// </summary>
	void detectNextTrackItems() {
		clearSlots();
		if (is_connecting_spline)
			return;
		TrackType tt = current_track.GetComponent<TrackType>();
		for (int j = 0; j < tt.track_items.Count; j++) {
			TrackItem item = tt.track_items[j];
			int k = (int)item.trackItemType;
			if (k > 3 || distanceAhead(item) <= 0)
				continue;
			if (!is_item_exist[k] || distanceAhead(item) < distanceAhead(track_item[k])) {
				track_item[k] = item;
				is_item_exist[k] = true;
			}
		}
	}

	void clearSlots() {
		for (int k = 0; k < 4; k++) {
			is_item_exist[k] = false;
			track_item[k] = null;
		}
	}

	/// <summary>
	/// Forgets the items ahead of a train that has come to its target to be sent on or turned round:
	/// it searches no route (isReverse) until it is given its next target, so a search meanwhile
	/// cannot pick the station it stands at.
	/// </summary>
	public void FlushNextTrackItems() {
		isReverse = true;
		reached_station = target_station;
		clearSlots();
		if (connected_items[1] != null)
			connected_items[1].GetComponent<CompartmentController>().flushValues();
	}

	public bool checkIfConnectingSpline() {
		if (is_connecting_spline)
			return true;
		if (connected_items[1] != null)
			return connected_items[1].GetComponent<CompartmentController>().checkIfConnectingSpline();
		return false;
	}
}
