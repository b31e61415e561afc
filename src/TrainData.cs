/*
 * Describes one engine or coach for the menus: its image, its lock and download flags, its id, its
 * top speed and its display strings.
 */
using UnityEngine;

public class TrainData : MonoBehaviour {
	public Sprite TrainImage;
	public bool isLocked;
	public bool isDownloaded;
	public int id;
	public float maxspeed;
	public string speedValue;
	public string powerValue;
	public string serviceValue;
	public string operatorValue;
	public string nameValue;
}
