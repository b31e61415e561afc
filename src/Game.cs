/*
 * Runs one play session: Start waits a second, then places the player's train at its first station
 * and, a few frames later, spreads computer-driven trains over the track's stations. Both
 * coroutines work through shared static fields such as trackSet, trainManager, trainSpawner,
 * messagingSystem, inputController and gameData, which must be filled before Start runs;
 * Gameinstantiator fills most of them. SpawnPlayer waits for the player's path finder to choose a
 * route and records its last station as target_station. SpawnEnemy sets isInitialised once all AI
 * trains exist, and getUniqueID hands out display-name indices that do not repeat within a
 * session.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Game : MonoBehaviour {
	
	public GameObject trainReference;
	public static GameObject player;
	public static GameObject GameScene;
	public static TrackSet trackSet;
	public static PathFinder pathfinder;
	public static TierData tierData;
	/// <summary>
	/// This is an index into gameData.stations for the station the player heads to next.
	/// SpawnPlayer sets it to 1 because index 0 is the starting station.
	/// </summary>
	public static int next_station_index;
	public static TrackItem target_station;

	public TrackItem next_station_public;

	public bool _random = true;

	public static int total_target_stations;
	public static TrainManager trainManager;
	public static TrainSpawner trainSpawner;
	/// <summary>
	/// This holds the name index that getUniqueID picked most recently.
	/// </summary>
	private static int uniqueID;
	public static InputController inputController;
	public static MessagingSystem messagingSystem;
	public static CrashManager crashManager;
	public static WeatherInitialiser weatherInitialiser;
	public static PlayerTrainManager playerTrainManager;
	public static RenderCamScript renderCamScript;
	public static int total_stations;
	public static TrackSetData trackSetData;
	public static GameObject RenderTrainCamParent;
	public static GameObject RenderCamTarget;
	public static UnityEngine.UI.Text camTargetCount;
	public static TextMesh RenderCamText;
	public static GameObject mainCanvas;
	public static int compartment_count;
	public static GameData gameData;
	public static TrackItem currentStation;
	public static List<GameObject> AITrains = new List<GameObject>();
	public static List<int> stationIDs = new List<int>();
	public static List<List<int>> platformIds = new List<List<int>>();
	/// <summary>
	/// It is set only when the player starts at trackSet.stations[0] or [3], and then equals 80
	/// minus the train's length.
	/// </summary>
	public static float total_val=0;
	/// <summary>
	/// It stays false until SpawnEnemy has placed every AI train.
	/// </summary>
	public static bool isInitialised = false;
	/// <summary>
	/// There is one list of used name indices per name table: 0 for freight names and 1 for
	/// passenger names.
	/// </summary>
	public static List<int>[] usedIDs = new List<int>[2];
	public static PeopleManager peopleManager;
	public static GameObject loadingScreenMenu;
	public static GameObject loadingScreenGame;
	/// <summary>
	/// The value is 1 when the player's coaches are passenger coaches and 2 otherwise.
	/// </summary>
	public static int rev_value;
	public static float dist_value;
	public static float engine_val;
	public GameObject panthograph21;
	public GameObject panthograph22;
	public int row;
	public static float masterVolume;
	// Use this for initialization
	IEnumerator Start () {
		// The array is static, so the lists are rebuilt on each Start and a reloaded scene does
		// not inherit names from the previous session.
		usedIDs[0] = new List<int>();
		usedIDs[1] = new List<int>();

		usedIDs[0].Clear();
		usedIDs[1].Clear();

		isInitialised = false;
		_random = true;
		SoundInit();
		yield return new WaitForSeconds(1.0f);
		uniqueID = 0;
		// At advanced0 0 the people objects are switched off; at any other value the PeopleManager
		// is kept in a static field.
		if(PlayerPrefs.GetInt("advanced0")!=0){
			if(GameObject.Find ("PeopleManager")){
				peopleManager = GameObject.Find ("PeopleManager").GetComponent<PeopleManager>();
			}
		}else{
			if(GameObject.Find ("PeopleManager")){
				GameObject.Find ("PeopleManager").SetActive(false);
			}
			if(GameObject.Find ("PeopleSample")){
				GameObject.Find ("PeopleSample").SetActive(false);
			}
		}
		pathfinder = gameObject.AddComponent<PathFinder>();
		messagingSystem.init();
		StartCoroutine(SpawnPlayer());
		// These three frames let SpawnPlayer create the player before SpawnEnemy and
		// inputController.Init start.
		yield return null;
		yield return null;
		yield return null;
		StartCoroutine(SpawnEnemy ());
		inputController.Init();
		yield return new WaitForSeconds(5.0f);
		// The frame-rate check runs once per install, because the checkFrame key is written right
		// after the checker object is made.
		if(!PlayerPrefs.HasKey("checkFrame"))
		{
			GameObject Checkframerate = new GameObject("Checkframerate");
			inputController.checkframerate = Checkframerate.AddComponent<CheckFrameRate>();
		
			PlayerPrefs.SetInt("checkFrame", 1);
		}
		SA_Singleton<AndroidGoogleAnalytics>.Instance.SendView("Game Screen");
		yield return null;
	}
	
	IEnumerator SpawnPlayer(){
		// The route from the first to the second entry of gameData.stations decides where the
		// player spawns. Without a route the coroutine stops and no player is created.
		TrackItem tempstation =trackSet.getStation(gameData.stations[0],gameData.stations[1]);

		if(tempstation == null)
		{
			Debug.Log(name+ " no route to station");
			yield break;
		}
		else
		{
			currentStation = tempstation;
		}
		int train_id =gameData.engine_id;
		int no_of_compartments = gameData.number_of_cars;
		compartment_count = no_of_compartments;
		// Every coach uses the same coach type, gameData.compartment_id.
		int[] compartment_id = new int[no_of_compartments];
		for(int i = 0; i<compartment_id.Length;i++){
			compartment_id[i] = gameData.compartment_id;
		}
		if(tempstation.GetComponent<StationController>().station_id == trackSet.stations[0]
		   ||tempstation.GetComponent<StationController>().station_id == trackSet.stations[3]){
			if(trainSpawner.indian_train_compart[compartment_id[0]].GetComponent<TrainLength>().coachType == TrainLength.CoachType.passenger){
				engine_val = trainSpawner.indian_train_engines[train_id].GetComponent<TrainLength>().length;
				// For example, an engine of length 20 and 3 coaches of length 10 give dist_value
				// (3+1)*10 = 40 and total_val 80-(20+40) = 20.
				dist_value = (compartment_count+1)*trainSpawner.indian_train_compart[compartment_id[0]].GetComponent<TrainLength>().length;
				total_val = 80-(engine_val+dist_value);
			}else if(trainSpawner.indian_train_compart[compartment_id[0]].GetComponent<TrainLength>().coachType == TrainLength.CoachType.goods){
				engine_val = trainSpawner.indian_train_engines[train_id].GetComponent<TrainLength>().length;
				dist_value = (compartment_count+1)*trainSpawner.indian_train_compart[compartment_id[0]].GetComponent<TrainLength>().length;
				total_val = 80-(engine_val+dist_value);
			}
		}
		
		total_target_stations = gameData.stations.Length;
		next_station_index = 1;
		// This empty object becomes the player's parent. CrashManager.CrashEffect works on
		// Game.player's parent, so the player must stay a child of it.
		GameObject train = new GameObject();
		player = trainManager.indianTrainGeneratingOnepoint(train_id,compartment_id,no_of_compartments,tempstation,train);
		train.name = "trainPlayer";
		player.name = "player";

		player.AddComponent<PlayerTrainManager>();
		playerTrainManager = player.GetComponent<PlayerTrainManager>();
		player.GetComponent<PlayerTrainManager>().train_id = train_id;
		player.GetComponent<PlayerTrainManager>().no_of_compartments = no_of_compartments;
		player.GetComponent<PlayerTrainManager>().compartment_id = compartment_id;
		// engine_val and dist_value are set only in the block above, so for other start stations
		// this uses whatever the statics already hold.
		player.GetComponent<PlayerTrainManager>().train_length = engine_val + dist_value;
	
		if(trainSpawner.indian_train_compart[player.GetComponent<PlayerTrainManager>().compartment_id[0]].GetComponent<TrainLength>().coachType == TrainLength.CoachType.passenger){
			rev_value = 1;
		}else{
			rev_value = 2;
		}
	
		player.transform.parent = train.transform;
		
		train.transform.parent = Game.GameScene.transform;
		
		yield return null;
		
		yield return null;
		// The target is set two frames after the train is created, and then any AITrainManager on
		// the player train is removed.
		player.GetComponent<TrainController>().target_station = gameData.stations[next_station_index];
		yield return null;
		Destroy(player.GetComponent<AITrainManager>());
		yield return null;
		// This polls each frame until the path finder has chosen a path; the last TrackItem of
		// that path then becomes target_station.
		while(player.GetComponent<TrainController>().pathFinder.selected_path == null)
		{
			yield return null;
		}
		
		messagingSystem.PathFound(true);
		target_station = player.GetComponent<TrainController>().pathFinder.selected_path.path[player.GetComponent<TrainController>().pathFinder.selected_path.path.Count-1];
		yield return null;
	}
	
	IEnumerator SpawnEnemy(){
		total_val=0;
		stationIDs.Clear();
		platformIds.Clear();
		stationIDs = trackSetData.stationIDs;
		total_stations = stationIDs.Count;
		for(int i=0;i<stationIDs.Count;i++){
			// After this loop, platformIds[i] holds the platform IDs of stationIDs[i].
			platformIds.Add(trackSet.getPlatformIDs(stationIDs[i]));
		}
		for(int i =0; i< stationIDs.Count; i++){
			int towards_player_count = 2;// for every station we take 2 random forward and reverse staitons
			// Random.Range(1,4) yields 1, 2 or 3, and only 3 gives two AI trains, so about one
			// station in three gets two.
			int max_AI_per_station = Random.Range(1,4);
			if(max_AI_per_station <3){
				max_AI_per_station = 1;
			}else{
				max_AI_per_station = 2;
			}
			int current_AI_per_station = 0;
			for(int a = 0; a < max_AI_per_station; a++){
				int targetStationAI = -1;
				TrackItem tempstation = null;
				List<int> fwd_rev_list = new List<int>();
				// A value of 1 lists forward neighbours first and 2 lists backward ones first, and
				// candidates are at most two stations away. With i=3 of 5 stations, forward-first
				// gives 4, 2, 1 and backward-first gives 2, 4, 1.
				int fwd_or_rev = Random.Range(1,3);
				for(int j = 1; j < stationIDs.Count; j++){
					if(fwd_or_rev == 1){
						if(i+j < stationIDs.Count && i+j <= (i+2)){
							fwd_rev_list.Add(i+j);
						}
						if (i-j>=0 && i-j >= (i-2)){
							fwd_rev_list.Add(i-j);
						}
					}else{
						if (i-j>=0 && i-j >= (i-2)){
							fwd_rev_list.Add(i-j);
						}
						if(i+j < stationIDs.Count && i+j <= (i+2)){
							fwd_rev_list.Add(i+j);
						}
					}
				}
				// The first candidate with a route from station i is chosen. If none has a route,
				// tempstation stays null and this AI slot is skipped.
				for(int j = 0; j < fwd_rev_list.Count; j++){
					targetStationAI = stationIDs[fwd_rev_list[j]];
					tempstation = trackSet.getStation(stationIDs[i],targetStationAI);
					if(tempstation!=null ){
						break;
					}
				}
				if(tempstation){
					int train_id = 0;
					int no_of_compartments = 0;
					train_id = Random.Range(0,trainSpawner.indian_train_engines.Length);
					// Integer Random.Range excludes its maximum, so a train gets 3 or 4 coaches,
					// all of one randomly chosen type.
					no_of_compartments = Random.Range(3,5);
					int[] compartment_id = new int[no_of_compartments];
					compartment_id[0] = Random.Range(0,trainSpawner.indian_train_compart.Length);
					for(int j = 0; j<compartment_id.Length;j++){
						compartment_id[j] = compartment_id[0];
					}
					
						GameObject train = new GameObject();
						GameObject tempAI = trainManager.indianTrainGeneratingOnepoint(train_id,compartment_id,no_of_compartments,tempstation,train);
						// One frame passes before the generated children are inspected.
						yield return null;
						
						// Child 2's TrainLength decides the name table: goods coaches take a name
						// from freightTrainName (table 0) and others take one from trainName
						// (table 1).
						if(train.transform.GetChild(2).GetComponent<TrainLength>().coachType == TrainLength.CoachType.goods){
							getUniqueID(0,tempAI.GetComponent<TrainController>().freightTrainName.GetLength(0));
							tempAI.GetComponent<TrainController>().expressName = "" + tempAI.GetComponent<TrainController>().freightTrainName[uniqueID ];
						}
						else{
							getUniqueID(1,tempAI.GetComponent<TrainController>().trainName.GetLength(0)); 
							tempAI.GetComponent<TrainController>().expressName = "" + tempAI.GetComponent<TrainController>().trainName[uniqueID ] ;
						}
						tempAI.name = "" + tempAI.GetComponent<TrainController>().expressName; 
						train.name = "trainAI "+train.transform.GetChild(2).GetComponent<TrainLength>().coachType +" "+uniqueID;
						tempAI.AddComponent<AITrainManager>();
						tempAI.GetComponent<AITrainManager>().train_id = train_id;
						tempAI.GetComponent<AITrainManager>().no_of_compartments = no_of_compartments;
						tempAI.GetComponent<AITrainManager>().compartment_id = compartment_id;
						tempAI.GetComponent<AITrainManager>().current_station = stationIDs[i];
						tempAI.GetComponent<AITrainManager>().ai_train_id = train_id;
						tempAI.transform.parent = train.transform;
						train.transform.parent = GameScene.transform;
						tempAI.GetComponent<TrainController>().target_station = targetStationAI;
						AITrains.Add(tempAI);
						// Engines other than the Train3_new clone have their two pantograph arms
						// set to fixed angles and a fixed height.
						if(train.transform.GetChild(0).gameObject.name != "Train3_new(Clone)"){
							panthograph21 = train.transform.GetChild(0).transform.FindChild("pantograph1").transform.FindChild("pantograph-01").gameObject;
							panthograph22 = train.transform.GetChild(0).transform.FindChild("pantograph1").transform.FindChild("pantograph-02").gameObject;
							panthograph21.transform.localEulerAngles = new Vector3(359,panthograph21.transform.localEulerAngles.y,panthograph21.transform.localEulerAngles.z);
							panthograph22.transform.localEulerAngles = new Vector3(294,panthograph22.transform.localEulerAngles.y,panthograph22.transform.localEulerAngles.z);
							panthograph22.transform.localPosition = new Vector3(panthograph22.transform.localPosition.x,1.715f,panthograph22.transform.localPosition.z);
						}
						current_AI_per_station++;
						if(current_AI_per_station>=max_AI_per_station)
							break;
				}
			}
		}
		
		yield return null;
		yield return null;
		// isInitialised is set two frames after the last train is placed, and then the track
		// manager refreshes all trains.
		isInitialised = true;
		GameController.trackManager.refreshAllTrains();
		yield return null;
	}

	/// <summary>
	/// This draws random indices in [0, length) until it finds one not in usedIDs[type], records it
	/// there and leaves it in uniqueID. For example, with used {2, 5}, a draw of 5 recurses, and a
	/// draw of 3 passes both entries and is accepted, giving {2, 5, 3}.
	/// </summary>
	void getUniqueID(int type,int length){
		int a = Random.Range(0,length);
		if(usedIDs[type].Count == 0){
			uniqueID = a;
			usedIDs[type].Add(uniqueID);
		}else{
			for(int i=0; i<usedIDs[type].Count;i++){
				if(usedIDs[type][i] == a){
					// A clash draws again through recursion, and the break ends this scan so that
					// the outer call adds nothing.
					getUniqueID(type,length);
					break;
				}else{
					if(i==usedIDs[type].Count-1){
						uniqueID = a;
						usedIDs[type].Add(uniqueID);
						break;
					}
				}
			}
		}
	}

	// Update is called once per frame
	void Update () {
		// This copies the static target station into an instance field, which the inspector can
		// display.
		if(target_station)next_station_public = target_station;
		// inputController is driven from here each frame through MyUpdate.
		if(inputController)inputController.MyUpdate();

	}
	void SoundInit(){
		// PlayerPrefs.GetFloat returns 0 when sound1 was never saved, so in that case the game
		// starts muted.
		masterVolume = PlayerPrefs.GetFloat("sound1");
		AudioListener.volume = masterVolume;
	}
}
