using UnityEngine;

/// <summary>
/// On the object under which the menus' 3D models are placed.
/// </summary>
public class Menu : MonoBehaviour {
	// The level whose Resources the game loads, "Asset"+level.
	public static int level;
	public static GameObject MenuObjects;

	void Awake () {
		MenuObjects = gameObject;
	}
}
