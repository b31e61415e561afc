using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Keeps every track's items in order and linked to their neighbours, and reaches all trains.
/// </summary>
public class TrackManager {
	public List<TrackType> tracks = new List<TrackType>();
	List<TrackItem> trains = new List<TrackItem>();

	public void AddTrackItem(TrackItem item) {
		TrackType tt = item.connected_track.GetComponent<TrackType>();
		if (!tracks.Contains(tt))
			tracks.Add(tt);
		if (item.trackItemType == TrackItemType.Train && !trains.Contains(item))
			trains.Add(item);
		tt.track_items.Remove(item);
		int index = tt.track_items.FindIndex(t => t.track_position > item.track_position);
		tt.track_items.Insert(index < 0 ? tt.track_items.Count : index, item);
		relink(tt);
	}

	public void removeTrackItem(TrackItem item) {
		for (int i = 0; i < tracks.Count; i++) {
			if (tracks[i].track_items.Remove(item)) {
				relink(tracks[i]);
			}
		}
		item.adjacent_track_items[(int)Direction.forward] = null;
		item.adjacent_track_items[(int)Direction.backward] = null;
	}

	void relink(TrackType tt) {
		List<TrackItem> items = tt.track_items;
		for (int i = 0; i < items.Count; i++) {
			items[i].adjacent_track_items[(int)Direction.forward] = i + 1 < items.Count ? items[i + 1] : null;
			items[i].adjacent_track_items[(int)Direction.backward] = i > 0 ? items[i - 1] : null;
		}
	}

	/// <summary>
	/// Removes every reservation the train holds and drops its route, and asks every train to refresh:
	/// this one to search anew, the others because the freed items may unblock them.
	/// </summary>
	public void unsubscribeAll(TrainController train) {
		TrackItem trainItem = train.GetComponent<TrackItem>();
		for (int i = 0; i < tracks.Count; i++) {
			foreach (TrackItem item in tracks[i].track_items.ToArray()) {
				item.removeSubscription(trainItem, null);
			}
		}
		train.pathFinder.selected_path = null;
		train.pathFinder.isPossibilitiesFound = false;
		refreshAllTrains();
	}

	public void refreshAllTrains() {
		trains.RemoveAll(t => t == null);
		for (int i = 0; i < trains.Count; i++) {
			TrainPathFinder pathFinder = trains[i].GetComponent<TrainController>().pathFinder;
			if (pathFinder != null)
				pathFinder.refreshState = RefreshState.refresh_needed;
		}
	}
}
