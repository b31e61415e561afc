/*
 * Holds a list of station ids and has no behaviour of its own.
 */
using UnityEngine;
using System.Collections.Generic;

public class TrackSetData : MonoBehaviour {
	public List<int> stationIDs = new List<int>();
}
