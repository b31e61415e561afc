using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The menu's engine and coach models with their TrainData; a TrainData id indexes the level's
/// TrainSpawner engines or coaches.
/// </summary>
public class MenuTrainManager : MonoBehaviour {
	public GameObject[] EngineList;
	public GameObject[] CompartmentList;

	// The engines of a screen, three to a screen as the engine menu has three buttons.
	public List<GameObject> GetEngines(int screen) {
		return page(EngineList, screen, 3);
	}

	public List<GameObject> GetCompartments(int screen) {
		return page(CompartmentList, screen, 5);
	}

	List<GameObject> page(GameObject[] list, int screen, int size) {
		List<GameObject> found = new List<GameObject>();
		for (int i = (screen - 1) * size; i < list.Length && i < screen * size; i++)
			found.Add(list[i]);
		return found;
	}
}
