using UnityEngine;
using UnityEngine.UI;

public class MessagingSystem : MonoBehaviour {
	public Text message;

	public void init() {
		message.text = "";
	}

	/// <summary>
	/// Tells whether the route to the next station was found; the game is ready then, so the
	/// loading view kept through the load is removed (later calls find it gone).
	/// </summary>
	public void PathFound(bool found) {
		message.text = found ? "Route to the next station found" : "No route to the next station";
		Debug.Log(message.text);
		if (Game.loadingScreenMenu)
			Game.loadingScreenMenu.GetComponent<LoadingScreen>().ClearScreen();
	}

	/// <summary>
	/// Tells that the train stands at the trip's last station.
	/// </summary>
	public void LastStation() {
		message.text = "Last station reached";
		Debug.Log(message.text);
	}
}
