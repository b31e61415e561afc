using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// One item on a track: a station, signal, speed limit, crossover end, or a train's engine or
/// carriage marker. Holds the reservations of trains, first come first served.
/// </summary>
public class TrackItem : MonoBehaviour {
	public TrackItemType trackItemType;
	public float track_position;
	public CurvySpline connected_track;
	// [forward] the next item with a higher position on the same track, [backward] the next lower.
	public TrackItem[] adjacent_track_items = new TrackItem[2];

	class Subscription {
		public TrackItem train;
		public TrackItem next;
	}
	List<Subscription> subscriptions = new List<Subscription>();

	void Start () {
		if (connected_track == null) {
			SplineAlign align = GetComponent<SplineAlign>();
			SplineWalkerDistance walker = GetComponent<SplineWalkerDistance>();
			if (align != null) {
				connected_track = (CurvySpline)align.Spline;
				track_position = align.Distance;
			} else if (walker != null) {
				connected_track = (CurvySpline)walker.Spline;
				track_position = walker.InitialDistance;
			}
		}
		GameController.trackManager.AddTrackItem(this);
	}

	public void subscribe(TrackItem train, TrackItem next) {
		if (subscriptions.Exists(s => s.train == train))
			return;
		subscriptions.Add(new Subscription { train = train, next = next });
		reservationsChanged();
	}

	/// <summary>
	/// Releases the train's reservation whatever next it led to: a train holds one at most, and by
	/// the time its last carriage passes a crossover end the item after it may be off the route.
	/// </summary>
	public void removeSubscription(TrackItem train, TrackItem next) {
		if (subscriptions.RemoveAll(s => s.train == train) > 0)
			reservationsChanged();
	}

	public int getSubscribedNumber() {
		return subscriptions.Count;
	}

	public TrackItem getSubscribedItem(int i) {
		return subscriptions[i].train;
	}

	/// <summary>
	/// The route item that the train's reservation here leads to; null when it holds none.
	/// </summary>
	public TrackItem getSubscribedNext(TrackItem train) {
		Subscription s = subscriptions.Find(x => x.train == train);
		return s == null ? null : s.next;
	}


	public TrainController getTrainController() {
		if (trackItemType == TrackItemType.Compartment)
			return GetComponent<CompartmentController>().trainController;
		return GetComponent<TrainController>();
	}

	void reservationsChanged() {
		if (trackItemType == TrackItemType.trackchange && transform.parent != null) {
			ConnectingTrack ct = transform.parent.GetComponent<ConnectingTrack>();
			if (ct != null)
				ct.refreshSwitch();
		}
	}
}
