using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// On each main track's spline object: the track and its items ordered by track_position.
/// </summary>
public class TrackType : MonoBehaviour {
	public CurvySpline track;
	public List<TrackItem> track_items = new List<TrackItem>();
}
