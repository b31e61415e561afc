/*
 * Prefab slots filled in the Unity inspector; TrainManager instantiates engines, cars, end cars
 * and walkers from them.
 */
using UnityEngine;

public class TrainSpawner : MonoBehaviour {
	// Use this for initialization

	
	public GameObject[] indian_train_engines;
	public GameObject[] indian_train_compart;
	public GameObject[] indian_last_compart;
	public GameObject[] Engine;
	public GameObject Compartment;
	void Start () {
	
	}
	

	void Update () {
	

	}
}
