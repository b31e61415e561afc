/*
 * Holds the horn audio sources that the sound manager's prefab fills.
 */
using UnityEngine;

public class HornManager : MonoBehaviour {
	public AudioSource[] hornSounds;
}
