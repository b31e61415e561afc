/*
 * Describes one platform: its station id, direction and platform id, and the station ids it can
 * lead to, which TrackSet.getStation checks.
 */
using UnityEngine;
using System.Collections.Generic;

public class StationController : MonoBehaviour {
	public int station_id;
	public Direction direction;
	public int platform_id;
	public List<int> possible_targets = new List<int>();
	public PlatFormPosition platformPosition;
}
