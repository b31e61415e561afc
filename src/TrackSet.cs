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
	/// there is none.
	/// </summary>
	public TrackItem getStation(int from_id, int to_id) {
		foreach (TrackItem platform in platforms(from_id)) {
			if (platform.GetComponent<StationController>().possible_targets.Contains(to_id) && !isOccupied(platform))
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

	bool isOccupied(TrackItem platform) {
		foreach (TrackItem near in platform.adjacent_track_items) {
			if (near != null && (near.trackItemType == TrackItemType.Train || near.trackItemType == TrackItemType.Compartment))
				return true;
		}
		return false;
	}
}
