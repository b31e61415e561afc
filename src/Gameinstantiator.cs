/*
 * Builds the play scene over many frames: it creates the GameScene root, finds or instantiates the
 * track, train, input, messaging, render-camera, weather, sound, camera and sky objects, and
 * stores them in Game's static fields. Order matters, because MessagingSystem is taken from inside
 * the InputController prefab and objects are parented under GameScene, which must exist first. The
 * advanced0 preference sets the terrain detail, and level-specific prefabs load from the Resources
 * folder named Asset plus Menu.level. Game.loadingScreenMenu must already be set when this Start
 * runs.
 */
using UnityEngine;
using System.Collections;

public class Gameinstantiator : MonoBehaviour {

	GameObject clone_low_datail;
	GameObject medium_terrain;
	// Use this for initialization
	IEnumerator Start () {
		clone_low_datail = GameObject.Find("cloning_lowdetail");
		medium_terrain = GameObject.Find("medium_terrain");
		// Audio starts muted here, and Game.SoundInit is where the saved volume is applied.
		AudioListener.volume = 0;
		Game.loadingScreenMenu.transform.parent = GameObject.Find("Canvas").transform;
		Game.loadingScreenMenu.transform.localScale = new Vector3(1,1,1);
		Game.loadingScreenMenu.transform.localPosition = new Vector3(5,0,0);

		// GameScene is the root under which the tier data, input, messaging, camera, weather and
		// sky objects are parented.
		Game.GameScene = new GameObject();
		Game.GameScene.name = "GameScene";
		Game.GameScene.transform.position = Vector3.zero;
		Game.GameScene.transform.eulerAngles = Vector3.zero;
		yield return null;
	
		GameObject myTierData = new GameObject();
		myTierData.name = "TierData";
		myTierData.transform.parent = Game.GameScene.transform;
		myTierData.AddComponent<TierData>();
		Game.tierData = myTierData.GetComponent<TierData>();
		Game.trackSetData = GameObject.Find("TrackSet").GetComponent<TrackSetData>();
		Game.trackSet = GameObject.Find("TrackSet").gameObject.GetComponent<TrackSet>();
		Game.trainManager = GameObject.Find("TrainManager").GetComponent<TrainManager>();
		Game.trainSpawner = GameObject.Find("TrainSpawner").GetComponent<TrainSpawner>();

		// At advanced0 0 the medium terrain is hidden; at 2 the high-detail terrains are added
		// too, one per frame.
		if(PlayerPrefs.GetInt("advanced0") == 0){
			medium_terrain.gameObject.SetActive(false);
		}
		
		if(PlayerPrefs.GetInt("advanced0")== 2){
			for(int i=0;i<Game.trackSet.high_terrains.Length;i++){
				Instantiate(Game.trackSet.high_terrains[i]);
				yield return null;
			}
		}
		GameObject[] static_objects = GameObject.FindGameObjectsWithTag("static");
		// Each combine gets a frame of its own to spread the load.
		for(int i =0;i<static_objects.Length;i++){
			static_objects[i].gameObject.isStatic = true;
			StaticBatchingUtility.Combine(static_objects[i].gameObject);
			yield return null;
		}

		GameObject InputController = (GameObject)Instantiate(Resources.Load("InputController"));
		Game.inputController = InputController.GetComponent<InputController>();
		Game.inputController.transform.parent = Game.GameScene.transform;
		// GC.Collect runs after each large prefab load, and each collection is followed by a
		// frame.
		System.GC.Collect();
		yield return null;
		
		GameObject MessagingSystem = InputController.transform.FindChild("MessagingSystem").gameObject;
		Game.messagingSystem = MessagingSystem.GetComponent<MessagingSystem>();
		Game.messagingSystem.transform.parent = Game.GameScene.transform;
		// A zero scale hides the InputController root; MessagingSystem was moved out from under it
		// first, so it keeps its own scale.
		InputController.transform.localScale = Vector3.zero;
		System.GC.Collect();
		yield return null;
		
		Game.RenderTrainCamParent = (GameObject)Instantiate(Resources.Load("RenderTrainCam"));
		Game.RenderCamTarget = Game.RenderTrainCamParent.transform.FindChild("Camera").transform.FindChild("RenderCamTarget").gameObject;
		Game.RenderCamText = Game.RenderTrainCamParent.transform.FindChild("Camera").transform.FindChild("renderTop").transform.FindChild("RenderCamText").gameObject.GetComponent<TextMesh>();
		Game.renderCamScript = Game.RenderTrainCamParent.GetComponent<RenderCamScript>();
		Game.RenderTrainCamParent.transform.parent = Game.GameScene.transform;
		// The render camera's target is moved out to GameScene, so it no longer follows the camera
		// parent's transform.
		Game.RenderCamTarget.transform.parent = Game.GameScene.transform;

		System.GC.Collect();
		yield return null;
		// Every static that Game reads is set above this point, before GameScript is instantiated;
		// CrashManager is looked up by name only after it.
		GameObject GameScript = (GameObject)Instantiate(Resources.Load("GameScript"));
		GameScript.transform.parent = Game.GameScene.transform;
		yield return null;

		Game.crashManager = GameObject.Find("CrashManager").GetComponent<CrashManager>();
		
		// With Menu.level 2 this loads Resources/Asset2/WeatherInitialiser, and the same folder
		// supplies the UI sound object, main camera and sky.
		GameObject tempWeatherInitialiser = (GameObject)Instantiate(Resources.Load("Asset"+Menu.level+"/WeatherInitialiser"));
		tempWeatherInitialiser.transform.parent = Game.GameScene.transform;
		Game.weatherInitialiser = tempWeatherInitialiser.GetComponent<WeatherInitialiser>();
		
		Instantiate(Resources.Load("Asset"+Menu.level+"/UISoundObject"));
		Instantiate(Resources.Load("Asset"+Menu.level+"/Main Camera"));
		GameObject mainsky = (GameObject)Instantiate(Resources.Load("Asset"+Menu.level+"/Sky"));
		mainsky.transform.parent = Game.GameScene.transform;
		yield return new WaitForSeconds(1.0f);
		System.GC.Collect();
		yield return null;
	}
}
