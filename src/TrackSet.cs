using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The level's line: its station ids ([0] and [3] are the end stations) and their platforms.
/// </summary>
public class TrackSet : MonoBehaviour {
	public int[] stations;
	public GameObject[] high_terrains;

	/// <summary>
	/// A platform of station from_id that leads to to_id and at which no train stands; null when
	/// there is none. A train that has arrived at from_id (the one rerouting there) does not count.
	/// </summary>
	public TrackItem getStation(int from_id, int to_id) {
		foreach (TrackItem platform in platforms(from_id)) {
			if (platform.GetComponent<StationController>().possible_targets.Contains(to_id) && !isOccupied(platform, from_id))
				return platform;
		}
		return null;
	}

	public List<int> getPlatformIDs(int station_id) {
		List<int> ids = new List<int>();
		foreach (TrackItem platform in platforms(station_id))
			ids.Add(platform.GetComponent<StationController>().platform_id);
		return ids;
	}

	List<TrackItem> platforms(int station_id) {
		List<TrackItem> found = new List<TrackItem>();
		foreach (TrackType tt in GameController.trackManager.tracks) {
			foreach (TrackItem item in tt.track_items) {
				if (item.trackItemType == TrackItemType.station && item.GetComponent<StationController>().station_id == station_id)
					found.Add(item);
			}
		}
		return found;
	}

	/// <summary>
	/// A train stands at a platform when one of its items lies next to it within 50 units, as a
	/// train does that stops there or is built there.
	/// </summary>
	bool isOccupied(TrackItem platform, int station_id) {
		foreach (TrackItem near in platform.adjacent_track_items) {
			if (near != null && (near.trackItemType == TrackItemType.Train || near.trackItemType == TrackItemType.Compartment)
				&& Mathf.Abs(near.track_position - platform.track_position) < 50 && near.getTrainController().target_station != station_id)
				return true;
		}
		return false;
	}
}
