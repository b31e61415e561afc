using UnityEngine;

/// <summary>
/// The tiers' stations and the car limits. Added bare by Gameinstantiator, so its data sits here.
/// </summary>
public class TierData : MonoBehaviour {
	// Station names by tier; a station's id is its index in its row plus one.
	public string[][] cities = {
		new string[] { "Kesarigunj", "Neelampur", "Tarangwadi", "Meghpura" }
	};
	public int min_cars = 2;
	public int max_cars = 9;
	public int no_of_tiers = 1;
}
