using UnityEngine;

/// <summary>
/// A crossover: its own spline joins the main tracks of its two ends CP000 (distance 0) and CP001
/// (distance Length). The switch is set to the branch while the first reservation at either end
/// leads to the other end.
/// </summary>
public class ConnectingTrack : MonoBehaviour {
	public CurvySpline spline;
	public TrackItem[] connectedTrackItems = new TrackItem[2];
	// The direction of travel on the main track that may enter at each end.
	public Direction[] directionCompatible = new Direction[2];
	public bool isSwappedDirection;
	public bool[] force_change = new bool[2];
	public bool switchTracks;

	public void refreshSwitch() {
		switchTracks = false;
		for (int i = 0; i < 2; i++) {
			TrackItem end = connectedTrackItems[i];
			if (end.getSubscribedNumber() > 0 && leadsAcross(end, end.getSubscribedItem(0)))
				switchTracks = true;
		}
	}

	/// <summary>
	/// True when the train holds a reservation at one end that leads to the other end.
	/// </summary>
	public bool getSwitchState(TrackItem train) {
		return leadsAcross(connectedTrackItems[0], train) || leadsAcross(connectedTrackItems[1], train);
	}

	/// <summary>
	/// True when the train's reservation at item leads the same way as the first one there.
	/// </summary>
	public bool compareWithFirstElement(TrackItem train, TrackItem item) {
		if (item.getSubscribedNumber() == 0)
			return true;
		return leadsAcross(item, train) == leadsAcross(item, item.getSubscribedItem(0));
	}

	bool leadsAcross(TrackItem end, TrackItem train) {
		TrackItem next = end.getSubscribedNext(train);
		return next != null && next == connectedTrackItems[end == connectedTrackItems[0] ? 1 : 0];
	}
}
