using UnityEngine;

/// <summary>
/// A train's engine sound, whose pitch follows speed, and its horns.
/// </summary>
public class TrainSoundManager : MonoBehaviour {
	public float speed;
	public HornManager hornManger;
	AudioSource engineSound;

	void Start () {
		engineSound = GetComponent<AudioSource>();
		engineSound.Play();
	}

	void Update () {
		engineSound.pitch = 1f + speed;
		engineSound.volume = UISoundManager.engineVol;
	}

	public void soundHorn(int id) {
		hornManger.hornSounds[id % hornManger.hornSounds.Length].Play();
	}
}
