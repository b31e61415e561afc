using UnityEngine;

/// <summary>
/// The level scene's controller: sets up the track manager before any track item starts.
/// </summary>
public class GameController : MonoBehaviour {
	public static TrackManager trackManager;

	void Awake () {
		trackManager = new TrackManager();
	}
}
