/*
 * Builds the prefabs and Resources entries that the game scripts instantiate and load, as blank
 * objects with the children, components and values those scripts look up. Register fills the
 * static fields that LevelScene hands to the track set and the train spawner, so it must run
 * before a level is built. Setup.Start calls it on each start, after Host.Reset. The remaining
 * objects are registered under Resources paths, some of them with an Asset1/ prefix.
 */
using UnityEngine;
using UnityEngine.UI;
using static Build;

/// <summary>
/// The prefabs that the scripts instantiate and the Resources paths that they load, as blank
/// placeholders with the names, children and inspector values that the scripts use.
/// </summary>
public static class Prefabs {
	public static GameObject[] Engines;
	public static GameObject[] EngineMarkers;
	public static GameObject[] Coaches;
	public static GameObject[] Tails;
	public static GameObject CompartmentMarker;
	public static GameObject HighTerrain;

	public static void Register() {
		// Engine prefabs by index; the second value is the length given to TrainLength.
		Engines = new[] { EngineBody("WAP_new_red", 20), EngineBody("WAP_new_blue", 20), EngineBody("Train3_new", 22) };
		GameObject engineMarker = Obj("EngineMarker");
		engineMarker.AddComponent<SplineWalkerDistance>();
		engineMarker.AddComponent<TrackItem>().trackItemType = TrackItemType.Train;
		engineMarker.AddComponent<TrainController>();
		engineMarker.AddComponent<TrainPathFinder>();
		Prefab(engineMarker);
		// Every engine index shares one marker prefab, which carries the spline walker, a Train
		// track item, the controller and the path finder.
		EngineMarkers = new[] { engineMarker, engineMarker, engineMarker };
		CompartmentMarker = Obj("CompartmentMarker");
		CompartmentMarker.AddComponent<SplineWalkerDistance>();
		CompartmentMarker.AddComponent<TrackItem>().trackItemType = TrackItemType.Compartment;
		CompartmentMarker.AddComponent<CompartmentController>();
		Prefab(CompartmentMarker);
		// Coaches and Tails pair by index: 0 is passenger with length 20 and 1 is goods with
		// length 15.
		Coaches = new[] { Coach("Compartment_passenger01_new", 20, TrainLength.CoachType.passenger), Coach("TrainGoods_c", 15, TrainLength.CoachType.goods) };
		Tails = new[] { Coach("Compartment_passenger01_end", 20, TrainLength.CoachType.passenger), Coach("TrainGoods-End_c", 15, TrainLength.CoachType.goods) };
		HighTerrain = Prefab(Obj("HighTerrain"));

		GameObject input = Obj("InputController");
		InputController inputController = input.AddComponent<InputController>();
		inputController.cameracontrols = input.AddComponent<CameraControls>();
		// The order follows SignalState: Red 0, Yellow 1, Green 2.
		inputController.signal_mat = new[] { Mat("SignalRed"), Mat("SignalYellow"), Mat("SignalGreen") };
		// The message Text sits on a child of the InputController prefab, on the same object as
		// MessagingSystem.
		GameObject messages = Obj("MessagingSystem", input);
		messages.AddComponent<MessagingSystem>().message = messages.AddComponent<Text>();
		Host.RegisterResource("InputController", input);

		GameObject renderCam = Obj("RenderTrainCam");
		renderCam.AddComponent<RenderCamScript>();
		GameObject camera = Obj("Camera", renderCam);
		Obj("RenderCamTarget", camera);
		Obj("RenderCamText", Obj("renderTop", camera)).AddComponent<TextMesh>();
		Host.RegisterResource("RenderTrainCam", renderCam);

		GameObject gameScript = Obj("GameScript");
		gameScript.AddComponent<Game>();
		Host.RegisterResource("GameScript", gameScript);

		GameObject sound = Obj("trainsoundmanager");
		TrainSoundManager soundManager = sound.AddComponent<TrainSoundManager>();
		sound.AddComponent<AudioSource>();
		GameObject horns = Obj("horns", sound);
		soundManager.hornManger = horns.AddComponent<HornManager>();
		// Four horn sources, all on the horns child, fill the array by index.
		soundManager.hornManger.hornSounds = new AudioSource[4];
		for (int i = 0; i < 4; i++)
			soundManager.hornManger.hornSounds[i] = horns.AddComponent<AudioSource>();
		Host.RegisterResource("trainsoundmanager", sound);

		GameObject weather = Obj("WeatherInitialiser");
		weather.AddComponent<WeatherInitialiser>();
		Host.RegisterResource("Asset1/WeatherInitialiser", weather);

		GameObject uiSound = Obj("UISoundObject");
		uiSound.AddComponent<UISoundManager>();
		for (int i = 0; i < 6; i++)
			uiSound.AddComponent<AudioSource>();
		Host.RegisterResource("Asset1/UISoundObject", uiSound);

		GameObject mainCamera = Obj("Main Camera");
		// Tagged MainCamera, the tag that Camera.main looks for.
		mainCamera.tag = "MainCamera";
		mainCamera.AddComponent<Camera>();
		mainCamera.AddComponent<SmoothFollow>();
		mainCamera.AddComponent<SmoothLookAt>();
		mainCamera.AddComponent<MouseOrbit>();
		mainCamera.AddComponent<CamRotate>();
		Host.RegisterResource("Asset1/Main Camera", mainCamera);

		Host.RegisterResource("Asset1/Sky", Obj("Sky"));
	}

	/// <summary>
	/// Makes an engine body with TrainLength set and the named children that scripts look up: the
	/// lights, the cabin, the camera positions and the pantographs.
	/// </summary>
	static GameObject EngineBody(string name, float length) {
		GameObject engine = Obj(name);
		engine.AddComponent<TrainLength>().length = length;
		Obj("cabinlight", engine, 0, 2.5f, 8);
		Obj("headlight", engine, 0, 1, 10);
		Obj("outviewlight", engine, 0, 2, 9);
		Obj("UltralightBeam", engine, 0, 1, 11);
		Obj("TrainCabin", engine, 0, 2, 8);
		Obj("WAP_new", engine).AddComponent<MeshRenderer>();
		Obj("pos0", Obj("campos0", engine, 0, 3, 9));
		Obj("campos1", engine, 0.5f, 3, 8);
		Obj("campos2", engine, 0, 5, -5);
		Obj("campos5", engine, 0, 4, 12);
		Obj("campos6", engine, 0, 4, 0);
		Obj("pantograph", engine, 0, 6, 0);
		// Pantograph 1 sits at z 6 and pantograph 2 at z -6. Each holds two arms, tilted 339 and
		// 314 degrees about x.
		for (int p = 1; p <= 2; p++) {
			GameObject pantograph = Obj("pantograph" + p, engine, 0, 4.5f, p == 1 ? 6 : -6);
			Obj("pantograph-01", pantograph).transform.localEulerAngles = new Vector3(339, 0, 0);
			Obj("pantograph-02", pantograph, 0, 1.9f, 0).transform.localEulerAngles = new Vector3(314, 0, 0);
		}
		Obj("Right_campos", engine, 4, 2, 0);
		Obj("Left_campos", engine, -4, 2, 0);
		return Prefab(engine);
	}

	/// <summary>
	/// Makes a coach with TrainLength, a MeshRenderer, two camera spots and two doors. campos3 sits
	/// half the length back, so a coach of length 20 puts it at z -10.
	/// </summary>
	static GameObject Coach(string name, float length, TrainLength.CoachType type) {
		GameObject coach = Obj(name);
		TrainLength trainLength = coach.AddComponent<TrainLength>();
		trainLength.length = length;
		trainLength.coachType = type;
		coach.AddComponent<MeshRenderer>();
		Obj("campos3", coach, 0, 3, -length / 2);
		Obj("campos7", coach, 0, 0, 0);
		DoorScript left = Obj("door_left", coach, -1.5f, 1, 0).AddComponent<DoorScript>();
		left.clockwise = true;
		DoorScript right = Obj("door_right", coach, 1.5f, 1, 0).AddComponent<DoorScript>();
		// Only the right door gets right set and a half turn about z; only the left door gets
		// clockwise set.
		right.right = true;
		right.transform.localEulerAngles = new Vector3(0, 0, 180);
		return Prefab(coach);
	}
}
