using UnityEngine;
using System.Collections;

/// <summary>
/// Once CameraControls.Init hands over the scene's Rain and Storm, switches on the one the trip's
/// weather asks for: rain in weather 3, storm in weather 4.
/// </summary>
public class WeatherInitialiser : MonoBehaviour {
	public GameObject Rain;
	public GameObject Storm;

	IEnumerator Start () {
		while (Rain == null)
			yield return null;
		Rain.SetActive(Game.gameData.weather == 3);
		Storm.SetActive(Game.gameData.weather == 4);
	}
}
