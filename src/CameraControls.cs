/*
 * Switches the main camera between ten train views and keeps the scene around it in step: cab
 * lights, the cabin model, rain and storm effects, and one looping sound. Init must run first,
 * because it finds the player train, its lights and the weather objects by name and stores them in
 * fields, several of them static, and it reads from PlayerPrefs which views are enabled.
 * NextCamera picks the next enabled view and CameraScripts applies it, first resetting the camera
 * and then setting it up for that view. Update drives pinch zoom in views 0 and 1 and, in view 4,
 * SignalCamera, which moves the camera from signal to signal. StationCamera and Panthograph_Ani
 * take the camera over for a while, and the pantograph coroutine hands it back through
 * CameraScripts using the saved view number.
 */
using UnityEngine;
using System.Collections;

public class CameraControls : MonoBehaviour {

	public Camera mainCamera;
	public GameObject[] CamposObjects;
	public  int totalCams = 10;
	/// <summary>
	/// Index of the view now applied; -1 until the first CameraScripts call, so NextCamera's first
	/// search starts at view 0.
	/// </summary>
	public int CamCount = -1;
	public bool[] isCameraEnabled;

	/// <summary>
	/// Static, so other code can reach it without an instance; Init sets it to the object named
	/// "player", whose parent is train_player.
	/// </summary>
	public static GameObject player_engine=null;
	public GameObject otherTarget;
	public GameObject train_player;
	public SignalAssign assign;
	/// <summary>
	/// Signals that SignalCamera moves the camera between: prev_signal holds the camera,
	/// current_signal is the latest one reported ahead.
	/// </summary>
	public static TrackItem prev_signal;
	public static TrackItem current_signal;
	public static GameObject headLight;
	public static GameObject cabin;
	public static GameObject cabinLight;
	public static GameObject ultralightBeam;
	/// <summary>
	/// Headlight position captured in Init; views 0 and 1 put the headlight back here, while every
	/// other view moves it to CabinLightPos.
	/// </summary>
	public static Vector3 originalLightPos;
	public static Vector3 CabinLightPos;
	public static int cameraEnabledCount;
	public static GameObject Rain,Storm;
	public GameObject[] rainChild;
	public GameObject[] stormChild;

	public void Init()
	{
		cameraEnabledCount=0;
		rainChild=new GameObject[2];
		stormChild=new GameObject[2];
		// Lookups below assume child 0 of the train holds the lights, cabin, exterior model and
		// camera mounts, found by exact name.
		train_player = GameObject.Find ("player").transform.parent.gameObject;
		player_engine = GameObject.Find ("player");

		cabinLight = train_player.transform.GetChild (0).gameObject.transform.FindChild ("cabinlight").gameObject;
		headLight = train_player.transform.GetChild (0).gameObject.transform.FindChild ("headlight").gameObject;
		ultralightBeam = train_player.transform.GetChild (0).gameObject.transform.FindChild ("UltralightBeam").gameObject;

		mainCamera = Camera.main;
		Rain=GameObject.Find("Rain");
		Storm=GameObject.Find("Storm");
		// Each weather root has two effect variants, suffix 0 and 1; CameraScripts shows one of
		// them depending on view and weather.
		for(int i=0;i<2;i++)
		{
			rainChild[i]=Rain.transform.FindChild("FX_Rain"+i).gameObject;
			stormChild[i]=Storm.transform.FindChild("FX_Storm"+i).gameObject;
		}
		Game.weatherInitialiser.Rain=Rain;
		Game.weatherInitialiser.Storm=Storm;
		// Both weather roots start inactive after being handed to Game.weatherInitialiser.
		Rain.SetActive(false);
		Storm.SetActive(false);

		// Read before any view change moves the headlight, so it stays the starting position.
		originalLightPos = headLight.transform.localPosition;
		CabinLightPos = train_player.transform.GetChild (0).gameObject.transform.FindChild ("outviewlight").gameObject.transform.localPosition;
		cabin = train_player.transform.GetChild (0).gameObject.transform.FindChild ("TrainCabin").gameObject;
		headLight.SetActive (false);
		cabinLight.SetActive (false);

		totalCams = 10;
		CamposObjects = new GameObject[totalCams];
		isCameraEnabled = new bool[totalCams];

		// Reads keys camera0 to camera8, and a stored 1 enables that view; isCameraEnabled[9] is
		// never set here, so it keeps the default false.
		for (int i = 0; i < totalCams-1; i++) {
			if (PlayerPrefs.GetInt ("camera" + i) == 1) {
				cameraEnabledCount++;
				isCameraEnabled [i] = true;
			} else
				isCameraEnabled [i] = false;
		}

		// A time value of 4 turns both light flags off and any other value turns them on, before
		// the two button handlers are called with those flags.
		if (Game.gameData.time == 4)
		{
			Game.inputController.headlightcheck = false;
			Game.inputController.cablightcheck = false;
		}
		else
		{
			Game.inputController.headlightcheck = true;
			Game.inputController.cablightcheck = true;
		}
		Game.inputController.CabinlLightBtnFunc ();
		Game.inputController.HeadLightBtnFunc ();
		otherTarget = CamposObjects [0];
	}
		
	public void NextCamera ()
	{
		// Only views 0 to 7 take part, as the index wraps at totalCams-2. Example: CamCount 6 with
		// only views 1 and 3 enabled: temp goes to 7, wraps to 0, then reaches 1, which is
		// enabled, so view 1 is applied. If CamCount is -1 and nothing is enabled, CameraScripts
		// gets -1 and only its shared reset runs.
		int temp = CamCount;
		int count = CamCount;
		// Loops until a different enabled view is found, at most once round the views; if no
		// other view is enabled the current one stays.
		for (int i = 0; i < totalCams-2 && count == CamCount; i++) {
			temp++;
			if (temp >= totalCams-2)
				temp = 0;
			if (isCameraEnabled [temp]) {
				CamCount = temp;
			}
		}
		CameraScripts (CamCount);
	}

	/// <summary>
	/// Works in two stages. A shared reset detaches the camera, disables all four follow scripts,
	/// restores clip, field-of-view and damping values, shows the exterior model, hides the cabin
	/// and moves the headlight. The switch then turns on only what the chosen view needs. A number
	/// outside 0 to 9 gets the reset alone.
	/// </summary>
	public void CameraScripts(int camnumber)
	{
		// The beam is switched on here when the headlight flag is set; views 0, 1 and 2 switch it
		// back off.
		if(Game.inputController.headlightcheck)
			ultralightBeam.SetActive(true);
		CamCount = camnumber;
		mainCamera.transform.parent = null;
		mainCamera.GetComponent<SmoothFollow> ().enabled = false;
		mainCamera.GetComponent<SmoothLookAt> ().enabled = false;
		mainCamera.GetComponent<MouseOrbit> ().enabled = false;
		mainCamera.GetComponent<CamRotate> ().enabled = false;
		mainCamera.GetComponent<SmoothFollow> ().heightDamping = 2f;
		mainCamera.GetComponent<SmoothFollow> ().rotationDamping = 3.0f;
		mainCamera.GetComponent<Camera> ().nearClipPlane = 0.07f;
		mainCamera.GetComponent<Camera> ().fieldOfView = 60.0f;
		mainCamera.GetComponent<Camera> ().far = 200.0f;
		headLight.transform.localPosition =CabinLightPos;
		cabin.SetActive (false);
        train_player.transform.GetChild(0).gameObject.transform.FindChild("WAP_new").GetComponent<Renderer>().enabled = true;
		// Default effect variants are index 0; the cab views swap to index 1 in weather 3 or 4.
		rainChild[0].SetActive(true);
		rainChild[1].SetActive(false);
		stormChild[0].SetActive(true);
		stormChild[1].SetActive(false);
		// In weather 3 or 4, view 7 is redirected to view 0 before saving, so lastCameraAngle then
		// stores 0.
		if(Game.gameData.weather==3 || Game.gameData.weather==4){
			if(camnumber==7)
			{
				CamCount=0;
				camnumber=0;
			}
		}
		// AS[5] is stopped on every view change and restarted by view 7, so it plays only while
		// view 7 is showing.
		if(UISoundManager.AS[5].isPlaying)
		{
			UISoundManager.AS[5].Stop();
		}
		// panthograph_move reads this key to return to the same view afterwards.
		PlayerPrefs.SetInt ("lastCameraAngle", camnumber);
		switch (camnumber) {
		// Cab view: the camera is attached to pos0 under campos0 with zeroed offset, and CamRotate
		// allows 0 to 20 on x and -5 to 25 on y. Weather 3 or 4 locks y at 0 and swaps in the
		// index-1 effects.
		case 0:
			ultralightBeam.SetActive(false);
            train_player.transform.GetChild(0).gameObject.transform.FindChild("WAP_new").GetComponent<Renderer>().enabled = false;
			cabin.SetActive (true);
			headLight.transform.localPosition = originalLightPos;
			mainCamera.transform.parent = train_player.transform.GetChild (0).gameObject.transform.FindChild ("campos" + camnumber).gameObject.transform.FindChild ("pos" + camnumber);
			mainCamera.transform.localPosition = Vector3.zero;
			mainCamera.transform.localEulerAngles = Vector3.zero;
			mainCamera.GetComponent<Camera> ().fieldOfView = 50.0f;
			mainCamera.GetComponent<Camera> ().far = 230.0f;
			mainCamera.transform.position = mainCamera.transform.parent.position;
			mainCamera.GetComponent<CamRotate> ().enabled = true;
			mainCamera.GetComponent<CamRotate> ().xMinLimit = 0.0f;
			mainCamera.GetComponent<CamRotate> ().xMaxLimit = 20.0f;
			mainCamera.GetComponent<CamRotate> ().yMinLimit = -5.0f;
			mainCamera.GetComponent<CamRotate> ().yMaxLimit = 25.0f;
			if(Game.gameData.weather==3 || Game.gameData.weather==4){
				mainCamera.GetComponent<CamRotate> ().yMinLimit = 0.0f;
				mainCamera.GetComponent<CamRotate> ().yMaxLimit = 0.0f;
				rainChild[0].SetActive(false);
				rainChild[1].SetActive(true);
				stormChild[0].SetActive(false);
				stormChild[1].SetActive(true);
			}
			break;
		// Same cab setup as view 0, but mounted directly on campos1 with no CamRotate; Update
		// still allows pinch zoom here.
		case 1:
			ultralightBeam.SetActive(false);
            train_player.transform.GetChild(0).gameObject.transform.FindChild("WAP_new").GetComponent<Renderer>().enabled = false;
			cabin.SetActive (true);
			headLight.transform.localPosition = originalLightPos;
			mainCamera.transform.parent = train_player.transform.GetChild (0).gameObject.transform.FindChild ("campos" + camnumber).transform;
			mainCamera.transform.position = mainCamera.transform.parent.position;
			mainCamera.transform.localPosition = Vector3.zero;
			mainCamera.transform.localEulerAngles = Vector3.zero;
			if(Game.gameData.weather==3 || Game.gameData.weather==4){
				rainChild[0].SetActive(false);
				rainChild[1].SetActive(true);
				stormChild[0].SetActive(false);
				stormChild[1].SetActive(true);
			}
			break;
		// A follow distance of 0.1 with zero height keeps the camera almost on the campos2 mount.
		case 2:
			ultralightBeam.SetActive(false);
			mainCamera.GetComponent<SmoothFollow> ().enabled = true;
			mainCamera.GetComponent<SmoothFollow> ().target = train_player.transform.GetChild (0).gameObject.transform.FindChild ("campos" + camnumber).transform;
			mainCamera.GetComponent<SmoothFollow> ().distance = 0.1f;
			mainCamera.GetComponent<SmoothFollow> ().height = 0f;
			break;
		case 3:
			GameObject targ=null;
			mainCamera.GetComponent<SmoothFollow> ().enabled = true;
			// The mount is searched on a car found by clone name: rev_value 1 picks the passenger
			// compartment and 2 the goods end car.
			if(Game.rev_value==1)
				targ=train_player.transform.FindChild("Compartment_passenger01_new(Clone)").transform.FindChild("campos"+camnumber).gameObject;
			else if(Game.rev_value==2)
				targ=train_player.transform.FindChild("TrainGoods-End_c(Clone)").transform.FindChild("campos"+camnumber).gameObject;
			mainCamera.GetComponent<SmoothFollow> ().target =targ.transform;
			mainCamera.GetComponent<SmoothFollow> ().distance = 0.1f;
			mainCamera.GetComponent<SmoothFollow> ().height = 0f;
			break;
		case 4:
			// Resetting assign makes the next SignalCamera call in Update attach to the current
			// signal, while SmoothLookAt keeps the camera aimed at the engine.
			assign = SignalAssign.NoSignalAssigned;
			mainCamera.GetComponent<SmoothLookAt> ().target = player_engine.transform;
			mainCamera.GetComponent<SmoothLookAt> ().enabled = true;
			break;
		case 5:
			mainCamera.GetComponent<SmoothFollow> ().enabled = true;
			mainCamera.GetComponent<SmoothFollow> ().target =train_player.transform.GetChild (0).gameObject.transform.FindChild ("campos" + camnumber).transform;
			// Chase view 5 units behind and 0.4 above campos5.
			mainCamera.GetComponent<SmoothFollow> ().distance = 5.0f;
			mainCamera.GetComponent<SmoothFollow> ().height = 0.4f;
			break;
		case 6:
			// Free orbit around campos6 at distance 10, with pitch limited to 10 to 360.
			mainCamera.GetComponent<MouseOrbit> ().enabled = true;
			mainCamera.GetComponent<MouseOrbit> ().Target =train_player.transform.GetChild (0).gameObject.transform.FindChild ("campos" + camnumber);
			mainCamera.GetComponent<MouseOrbit> ().Distance = 10f;
			mainCamera.GetComponent<MouseOrbit> ().yMinLimit = 10;
			mainCamera.GetComponent<MouseOrbit> ().yMaxLimit = 360;
			mainCamera.GetComponent<MouseOrbit> ().xMinLimit = -360;
			mainCamera.GetComponent<MouseOrbit> ().xMaxLimit = 360;
			break;
		case 7:
			mainCamera.GetComponent<SmoothFollow> ().enabled = true;
			// The target is train child middle_compartment*2; its campos7 is reset to zero offset
			// and turned 180 degrees about y on each call, and the camera follows from 50 up and 1
			// back.
			mainCamera.GetComponent<SmoothFollow> ().target = train_player.transform.GetChild(PlayerTrainManager.middle_compartment*2).transform.FindChild ("campos" + camnumber).gameObject.transform;
			train_player.transform.GetChild(PlayerTrainManager.middle_compartment*2).transform.FindChild ("campos" + camnumber).gameObject.transform.localPosition=Vector3.zero;
			train_player.transform.GetChild(PlayerTrainManager.middle_compartment*2).transform.FindChild ("campos" + camnumber).gameObject.transform.localEulerAngles=new Vector3(0f,180f,0f);
			mainCamera.GetComponent<SmoothFollow> ().distance = 1f;
			mainCamera.GetComponent<SmoothFollow> ().height = 50f;
			if(!UISoundManager.AS[5].isPlaying)
				UISoundManager.AS[5].Play();

			break;
		case 8:
			mainCamera.GetComponent<SmoothFollow> ().enabled = true;
			// Follows otherTarget at a distance of 0.01.
			mainCamera.GetComponent<SmoothFollow> ().target = otherTarget.transform;
			mainCamera.GetComponent<SmoothFollow> ().distance = 0.01f;
			mainCamera.GetComponent<SmoothFollow> ().height = 0f;
			break;
		case 9:
			mainCamera.GetComponent<MouseOrbit> ().enabled = true;
			// Orbits campos3 on the parent of PlayerTrainManager.last at distance 20, with pitch 0
			// to 90.
			mainCamera.GetComponent<MouseOrbit> ().Target = PlayerTrainManager.last.transform.parent.transform.FindChild("campos3");
			mainCamera.GetComponent<MouseOrbit> ().Distance = 20f;
			mainCamera.GetComponent<MouseOrbit> ().yMinLimit = 0;
			mainCamera.GetComponent<MouseOrbit> ().yMaxLimit = 90;
			break;
		}
	}

	void Update()
	{
		// Pinch zoom runs only with exactly two touches and only in views 0 and 1.
		if (Input.touchCount == 2)
		{
			if(CamCount == 0 || CamCount == 1)
			{
				pinchZoom ();
			}
		}
		// StationCamera sets camnum to 9, which pauses signal following until panthograph_move
		// sets camnum again.
		if(camnum!=9 && CamCount==4)
		{
			SignalCamera();
		}
	}

	/// <summary>
	/// Shared static: 9 while the station view is active, otherwise the view number last restored
	/// by panthograph_move.
	/// </summary>
	public static int camnum;
	/// <summary>
	/// A state machine stored in assign, run each frame in view 4, with track_item[3] as the signal
	/// ahead. It first attaches the camera to that signal. When a different signal is reported, it
	/// waits, then hands over once the train is at least as close to the new signal as to the old
	/// one.
	/// </summary>
	public void SignalCamera()
	{
		if (assign == SignalAssign.NoSignalAssigned && player_engine.GetComponent<TrainController> ().is_item_exist [3] && player_engine.GetComponent<TrainController> ().track_item [3]) 
		{
			prev_signal = player_engine.GetComponent<TrainController> ().track_item [3];
			current_signal = player_engine.GetComponent<TrainController> ().track_item [3];
			// The mount is named "campos" + CamCount, which in this mode gives campos4 on the
			// signal.
			mainCamera.transform.parent = current_signal.transform.FindChild ("campos" + CamCount);
			mainCamera.transform.position = mainCamera.transform.parent.position;
			assign = SignalAssign.SignalAssigned;
		}
		if (assign == SignalAssign.SignalAssigned && player_engine.GetComponent<TrainController> ().is_item_exist [3] && prev_signal != player_engine.GetComponent<TrainController> ().track_item [3]) 
		{
			current_signal = player_engine.GetComponent<TrainController> ().track_item [3];
			assign = SignalAssign.NextSignalFound;
		}
		if (assign == SignalAssign.NextSignalFound) 
		{
			// Example: the train is at 106, prev_signal at 90 and current_signal at 120. That
			// gives 16 against 14, so the else branch moves the camera to the new signal. At 100
			// it would be 10 against 20, and the camera stays.
			if (Mathf.Abs (player_engine.GetComponent<TrainController> ().current_position - prev_signal.track_position) < Mathf.Abs (player_engine.GetComponent<TrainController> ().current_position - current_signal.track_position)) 
			{
				mainCamera.transform.parent = prev_signal.transform.FindChild ("campos" + CamCount);
				mainCamera.transform.position = mainCamera.transform.parent.position;
			} 
			else
			{
				prev_signal = current_signal;
				mainCamera.transform.parent=current_signal.transform.FindChild ("campos" + CamCount);
				mainCamera.transform.position = mainCamera.transform.parent.position;
				assign = SignalAssign.SignalAssigned;
			}
		}
	}

	/// <summary>
	/// Looks up the train and Camera.main again rather than using Init's fields. It marks the
	/// station view with camnum 9 and mounts the camera on the side that matches the platform; if
	/// the platform is neither right nor left, the camera stays where it is. It then orbits campos7
	/// of the middle compartment at distance 15.
	/// </summary>
	public void StationCamera(TrackItem cameraStation)
	{
		camnum = 9;
		train_player = GameObject.Find ("player").transform.parent.gameObject;
        train_player.transform.GetChild(0).gameObject.transform.FindChild("WAP_new").GetComponent<Renderer>().enabled = true;
		mainCamera = Camera.main;
		mainCamera.GetComponent<SmoothFollow> ().enabled = false;
		mainCamera.GetComponent<SmoothLookAt> ().enabled = false;
		mainCamera.GetComponent<MouseOrbit> ().enabled = false;
		mainCamera.GetComponent<CamRotate> ().enabled = false;
		if (cameraStation.gameObject.GetComponent<StationController> ().platformPosition == PlatFormPosition.right) {
			mainCamera.transform.parent = train_player.transform.GetChild(0).gameObject.transform.FindChild("Right_campos");
			mainCamera.transform.localPosition = Vector3.zero;
			mainCamera.transform.localEulerAngles = Vector3.zero;
			mainCamera.transform.position = mainCamera.transform.parent.position;
		}
		if (cameraStation.gameObject.GetComponent<StationController> ().platformPosition == PlatFormPosition.left) {
			mainCamera.transform.parent = train_player.transform.GetChild(0).gameObject.transform.FindChild("Left_campos");
			mainCamera.transform.localPosition = Vector3.zero;
			mainCamera.transform.localEulerAngles = Vector3.zero;
			mainCamera.transform.position = mainCamera.transform.parent.position;
		}
		mainCamera.GetComponent<MouseOrbit> ().enabled = true;
		mainCamera.GetComponent<MouseOrbit> ().Target = train_player.transform.GetChild(PlayerTrainManager.middle_compartment*2).transform.FindChild("campos7").gameObject.transform;
		mainCamera.GetComponent<MouseOrbit> ().Distance = 15f;
		mainCamera.GetComponent<MouseOrbit> ().yMinLimit = 1f;
		mainCamera.GetComponent<MouseOrbit> ().yMaxLimit = 360f;
		mainCamera.GetComponent<MouseOrbit> ().xMinLimit = -360f;
		mainCamera.GetComponent<MouseOrbit> ().xMaxLimit = 360f;
	}

	private void pinchZoom()
	{
		// Store both touches.
		Touch touchZero = Input.GetTouch (0);
		Touch touchOne = Input.GetTouch (1);

		// Find the position in the previous frame of each touch.
		Vector2 touchZeroPrevPos = touchZero.position - touchZero.deltaPosition;
		Vector2 touchOnePrevPos = touchOne.position - touchOne.deltaPosition;

		// Find the magnitude of the vector (the distance) between the touches in each frame.
		float prevTouchDeltaMag = (touchZeroPrevPos - touchOnePrevPos).magnitude;
		float touchDeltaMag = (touchZero.position - touchOne.position).magnitude;

		// Find the difference in the distances between each frame.
		float deltaMagnitudeDiff = prevTouchDeltaMag - touchDeltaMag;

		// Fingers moving apart make the difference negative and narrow the view. Example: a gap of
		// 200 pixels last frame and 180 now gives +20, so the field of view grows by 6 at speed
		// 0.3.
		mainCamera.fieldOfView += deltaMagnitudeDiff * perspectiveZoomSpeed;
		// Clamped per view: 15 to 50 in view 0 and 30 to 60 in view 1.
		if (CamCount == 0)
		{
			if (mainCamera.fieldOfView > 50)
				mainCamera.fieldOfView = 50;
			if (mainCamera.fieldOfView < 15)
				mainCamera.fieldOfView = 15;
		}

		if (CamCount == 1)
		{
			if (mainCamera.fieldOfView > 60)
				mainCamera.fieldOfView = 60;
			if (mainCamera.fieldOfView < 30)
				mainCamera.fieldOfView = 30;
		}
	}

	public float perspectiveZoomSpeed=0.3f;

	public int cabcount=-1;
	public int cablightcount = 2;
	public int headlightcount=2;
	public int headcount=-1;

	public GameObject panthograph11;
	public GameObject panthograph12;
	public GameObject panthograph21;
	public GameObject panthograph22;
	/// <summary>
	/// Parks the camera on the train's "pantograph" mount and finds both pantographs on the given
	/// train. It sets one pair to a fixed start pose and starts two coroutines at once: that pair
	/// rises while the other lowers. Forward raises pantograph2 and lowers pantograph1; any other
	/// direction does the reverse.
	/// </summary>
	public void Panthograph_Ani(GameObject train, bool open, Direction direction)
	{
		mainCamera.GetComponent<SmoothFollow>().enabled = false;
		mainCamera.GetComponent<SmoothLookAt>().enabled = false;
		mainCamera.GetComponent<MouseOrbit>().enabled = false;
		mainCamera.GetComponent<CamRotate>().enabled = false;
		mainCamera.transform.parent = train_player.transform.GetChild(0).transform.FindChild("pantograph");
		mainCamera.transform.position = mainCamera.transform.parent.position;
		mainCamera.transform.localPosition = Vector3.zero;
		mainCamera.transform.localEulerAngles = Vector3.zero;
		panthograph11 = train.gameObject.transform.GetChild(0).transform.FindChild("pantograph1").transform.FindChild("pantograph-01").gameObject;
		panthograph12 = train.gameObject.transform.GetChild(0).transform.FindChild("pantograph1").transform.FindChild("pantograph-02").gameObject;
		panthograph21 = train.gameObject.transform.GetChild(0).transform.FindChild("pantograph2").transform.FindChild("pantograph-01").gameObject;
		panthograph22 = train.gameObject.transform.GetChild(0).transform.FindChild("pantograph2").transform.FindChild("pantograph-02").gameObject;
		if (direction == Direction.forward) {
			panthograph21.transform.localEulerAngles = new Vector3 (359.0f, panthograph21.transform.localEulerAngles.y, panthograph21.transform.localEulerAngles.z);
			panthograph22.transform.localEulerAngles = new Vector3 (294.0f, panthograph22.transform.localEulerAngles.y, panthograph22.transform.localEulerAngles.z);
			panthograph22.transform.localPosition = new Vector3 (panthograph22.transform.localPosition.x, 1.715f, panthograph22.transform.localPosition.z);
			StartCoroutine (panthograph_move (train, true, panthograph21, panthograph22));
			StartCoroutine (panthograph_move (train, false, panthograph11, panthograph12));
		} else {
			panthograph11.transform.localEulerAngles = new Vector3 (359.0f, panthograph11.transform.localEulerAngles.y, panthograph11.transform.localEulerAngles.z);
			panthograph12.transform.localEulerAngles = new Vector3 (294.0f, panthograph12.transform.localEulerAngles.y, panthograph12.transform.localEulerAngles.z);
			panthograph12.transform.localPosition = new Vector3 (panthograph12.transform.localPosition.x, 1.715f, panthograph12.transform.localPosition.z);
			StartCoroutine (panthograph_move (train, false, panthograph21, panthograph22));
			StartCoroutine (panthograph_move (train, true, panthograph11, panthograph12));
		}
	}

	/// <summary>
	/// Moves two linked parts frame by frame: the arm turns 0.1 degree per frame while the second
	/// part slides and tilts with it. Lowering ends when x reaches 359 and raising ends when it
	/// reaches 339, so a 20-degree travel takes about 200 frames. Only the raising run plays the
	/// horn and restores a camera view afterwards.
	/// </summary>
	IEnumerator panthograph_move(GameObject train, bool open , GameObject panthograph_1, GameObject panthograph_2)
	{
		if (open == false) {
			while (panthograph_1.transform.eulerAngles.x < 359.0f) {
				panthograph_1.transform.eulerAngles = new Vector3 (panthograph_1.transform.eulerAngles.x + .1f, panthograph_1.transform.eulerAngles.y, panthograph_1.transform.eulerAngles.z);
				panthograph_2.transform.position = new Vector3 (panthograph_2.transform.position.x, panthograph_2.transform.position.y - 0.001f, panthograph_2.transform.position.z);
				panthograph_2.transform.Rotate (new Vector3 (0.1f, panthograph_2.transform.localRotation.y, panthograph_2.transform.localRotation.z));

				yield return null;
			}
			panthograph_2.transform.Rotate (new Vector3 (panthograph_2.transform.localRotation.x, 0.0f, 0.0f));
		} else {
			while (panthograph_1.transform.eulerAngles.x > 339.0f) {
				panthograph_1.transform.eulerAngles = new Vector3 (panthograph_1.transform.eulerAngles.x - .1f, panthograph_1.transform.eulerAngles.y, panthograph_1.transform.eulerAngles.z);
				// Raising lifts the second part 0.0012 per frame, about 0.24 over 200 frames.
				panthograph_2.transform.position = new Vector3 (panthograph_2.transform.position.x, panthograph_2.transform.position.y + 0.0012f, panthograph_2.transform.position.z);
				panthograph_2.transform.Rotate (new Vector3 (-0.1f, panthograph_2.transform.localRotation.y, panthograph_2.transform.localRotation.z));

				yield return null;
			}
			if (panthograph_1.transform.eulerAngles.x <= 339.0f)
			{
				train.transform.FindChild("player").GetComponent<PlayerTrainManager>().soundManager.hornManger.hornSounds[3].Play();
			}
			yield return new WaitForSeconds (1f);
			// After a one-second pause the saved view is restored if it is enabled; otherwise view
			// 0 is used, and camnum is updated, which ends the pause on signal following.
			camnum = PlayerPrefs.GetInt("lastCameraAngle");
			if (Game.inputController.cameracontrols.isCameraEnabled [camnum] == true) {
				Game.inputController.cameracontrols.CameraScripts (camnum);
			} else {
				camnum = 0;
				this.CameraScripts (camnum);
			}
		}
		yield return null;
	}
		
}
