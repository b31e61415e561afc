/*
 * Start stores this object and its audio sources in shared statics, reads the saved engineV
 * setting into volumeFactor, and sets engineVol through volumeControl.
 */
using UnityEngine;

public class UISoundManager : MonoBehaviour {
	
	public static GameObject SoundObject;
	public static AudioSource[] AS= new AudioSource[6];
	//0-bgmusic
	//1-effects
	//2-trainside
	//3-trainfront
	//4-busyTrainside
	//6-busyTrainfront
	// Use this for initialization
	int ev=5;
	public static float engineVol;
	public static float volumeFactor;
	
	void Start () {
		SoundObject=this.gameObject;
		AS = SoundObject.GetComponents<AudioSource>();
		ev=PlayerPrefs.GetInt("engineV");
		volumeFactor=ev;
		volumeControl(1);
	}
	
	/// <summary>
	/// An argument of 0 gives 0.05; anything else gives 0.3, which Start selects.
	/// </summary>
	public static void volumeControl(int a){
		if(a==0)
		{
			engineVol=0.05f;
		}
		else
		{
			engineVol=0.3f;
		}
	}
}
