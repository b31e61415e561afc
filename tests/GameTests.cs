using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class GameTests {
	/// <summary>
	/// Searches Host.SceneObjects instead of using GameObject.Find, so it can also return inactive
	/// objects, as medium_terrain is at detail 0. It returns null when no object has the name.
	/// </summary>
	static GameObject Find(string name) {
		return Host.SceneObjects.FirstOrDefault(g => g.name == name);
	}
	/// <summary>
	/// Looks for a part directly under the trainPlayer child at index child. Index 0 is the engine
	/// model, as PlayerTrainIsSpawnedWithRoute asserts. The result is null when the part is
	/// missing.
	/// </summary>
	static Transform Part(string name, int child = 0) {
		return GameObject.Find("trainPlayer").transform.GetChild(child).FindChild(name);
	}
	static Camera Cam() {
		return Game.inputController.cameracontrols.mainCamera;
	}
	/// <summary>
	/// Simulates one frame of a two-finger pinch. The first touch stays at its default, and the
	/// second sits at x = to after moving by to - from. So Pinch(100, 120) spreads the fingers by
	/// 20, and Pinch(600, 100) pulls them 500 closer.
	/// </summary>
	static void Pinch(float from, float to) {
		Host.SetTouches(new Touch(), new Touch { position = new Vector2(to, 0), deltaPosition = new Vector2(to - from, 0) });
		Host.Frame();
	}
	/// <summary>
	/// Gives each press its own frame, so n presses register as n separate steps. For example, 11
	/// UpArrow presses take the throttle from 0 to 1.
	/// </summary>
	static void Keys(KeyCode key, int n) {
		for (int i = 0; i < n; i++) {
			Host.PressKey(key);
			Host.Frame();
		}
	}
	/// <summary>
	/// True when train is among the items subscribed to the named track item. The tests use it to
	/// tell whether the player's train is still registered at a signal.
	/// </summary>
	static bool Holds(string item, TrackItem train) {
		TrackItem t = GameObject.Find(item).GetComponent<TrackItem>();
		return Enumerable.Range(0, t.getSubscribedNumber()).Any(i => t.getSubscribedItem(i) == train);
	}

	// Gameinstantiator builds the game scene; advanced0 picks the terrain.
	[Theory]
	[InlineData(0)]
	[InlineData(2)]
	public void GameSceneIsBuilt(int detail) {
		Harness.Level();
		// Set after Level but before the frames that build the scene, because the terrain checks
		// below depend on it.
		PlayerPrefs.SetInt("advanced0", detail);
		Host.Run(4);
		Transform scene = Game.GameScene.transform;
		Assert.Equal("GameScene", Game.GameScene.name);
		Assert.Same(scene, Game.tierData.transform.parent);
		Assert.Same(scene, Game.inputController.transform.parent);
		Assert.Same(scene, Game.messagingSystem.transform.parent);
		Assert.Same(scene, Game.RenderTrainCamParent.transform.parent);
		Assert.Same(scene, Game.weatherInitialiser.transform.parent);
		Assert.Same(scene, Find("Sky(Clone)").transform.parent);
		Assert.NotNull(Game.trackSet);
		Assert.NotNull(Game.trackSetData);
		Assert.NotNull(Game.trainManager);
		Assert.NotNull(Game.trainSpawner);
		Assert.NotNull(Game.renderCamScript);
		Assert.NotNull(Game.RenderCamText);
		Assert.NotNull(Game.crashManager);
		Assert.NotNull(Find("UISoundObject(Clone)").GetComponent<UISoundManager>());
		Assert.NotNull(Find("GameScript(Clone)").GetComponent<Game>());
		Assert.Equal("Main Camera(Clone)", Camera.main.name);
		// Detail 0 leaves medium_terrain inactive. Detail 2 adds exactly one HighTerrain clone,
		// and detail 0 adds none.
		Assert.Equal(detail != 0, Find("medium_terrain").activeSelf);
		Assert.Equal(detail == 2 ? 1 : 0, Host.SceneObjects.Count(g => g.name == "HighTerrain(Clone)"));
		Assert.All(new[] { "Building0", "Building1", "Building2" }, n => Assert.True(Find(n).isStatic));
		Assert.Equal(Vector3.zero, Game.inputController.transform.lossyScale);
		Assert.Equal(Vector3.one, Game.messagingSystem.transform.lossyScale);
		Assert.True(Game.isInitialised);
	}

	// SpawnPlayer: the chosen train at stations[0], routed to a platform of stations[1].
	[Fact]
	public void PlayerTrainIsSpawnedWithRoute() {
		// Trip from station 1 to 3 with engine 1, coach 1 and four cars. The stations are {1, 2,
		// 3}, so stations[1] = 2 is the first target.
		Harness.Level(1, 3, engine: 1, coach: 1, cars: 4);
		Host.Run(10);
		GameObject player = GameObject.Find("player");
		Transform train = player.transform.parent;
		Assert.Equal("trainPlayer", train.name);
		Assert.Same(Game.GameScene.transform, train.parent);
		Assert.Equal("WAP_new_blue(Clone)", train.GetChild(0).name);
		// Exactly the four requested cars are goods-coach clones, and a goods end piece is added
		// after them.
		Assert.Equal(4, Enumerable.Range(0, train.childCount).Count(i => train.GetChild(i).name == "TrainGoods_c(Clone)"));
		Assert.NotNull(train.FindChild("TrainGoods-End_c(Clone)"));
		Assert.Equal(1, Game.currentStation.GetComponent<StationController>().station_id);
		TrainController controller = player.GetComponent<TrainController>();
		Assert.Equal(2, controller.target_station);
		// The last node of the selected path is the same object as Game.target_station, station 2.
		Assert.Same(controller.pathFinder.selected_path.path.Last(), Game.target_station);
		Assert.Equal(2, Game.target_station.GetComponent<StationController>().station_id);
		Assert.Equal("Route to the next station found", Game.messagingSystem.message.text);
		Assert.True(Game.loadingScreenMenu == null);
	}

	// SpawnPlayer with no platform of stations[0] leading to stations[1].
	[Fact]
	public void PlayerIsNotSpawnedWithoutRoute() {
		Harness.Level(4, 3);
		// The drawn trip is replaced before any frame runs, so the spawn looks for a platform of
		// station 4 leading to 5. The failure only shows on the console, hence the Capture around
		// the run.
		Game.gameData.stations = new[] { 4, 5 };
		string log = Harness.Capture(() => Host.Run(3));
		Assert.Contains("no route to station", log);
		Assert.Null(GameObject.Find("player"));
	}

	// SpawnEnemy: one or two named trains per station, each bound 1-2 stops away, all routed.
	[Fact]
	public void AiTrainsAreSpawnedAndRouted() {
		Harness.Level(1, 3);
		Host.Run(3);
		List<GameObject> ai = Game.AITrains.ToList();
		Assert.NotEmpty(ai);
		foreach (GameObject t in ai) {
			TrainController c = t.GetComponent<TrainController>();
			int from = t.GetComponent<AITrainManager>().current_station;
			// The train's child at index 2 decides, through its coachType, whether the express
			// name must come from the freight pool or the passenger pool.
			bool goods = t.transform.parent.GetChild(2).GetComponent<TrainLength>().coachType == TrainLength.CoachType.goods;
			Assert.Contains(c.expressName, goods ? c.freightTrainName : c.trainName);
			Assert.Equal(c.expressName, t.name);
			// Each AI train targets a station one or two stops from its own, in either direction.
			Assert.InRange(System.Math.Abs(c.target_station - from), 1, 2);
		}
		Assert.Equal(ai.Count, ai.Select(t => t.name).Distinct().Count());
		// Stations 2, 3 and 4 each start one or two AI trains.
		foreach (int s in new[] { 2, 3, 4 })
			Assert.InRange(ai.Count(t => t.GetComponent<AITrainManager>().current_station == s), 1, 2);
		HashSet<GameObject> routed = new HashSet<GameObject>();
		// Routes are found over later frames. The loop polls one run at a time, up to 100 runs,
		// collecting each train once its selected_path is set, and stops early when all are
		// routed.
		for (int i = 0; i < 100 && routed.Count < ai.Count; i++) {
			Host.Run(1);
			routed.UnionWith(ai.Where(t => t.GetComponent<TrainController>().pathFinder.selected_path != null));
		}
		Assert.Equal(ai.Count, routed.Count);
	}

	// Throttle keys drive the player's train past a signal to top speed and back to a stop; AI trains near it sound.
	[Fact]
	public void PlayerDrivesPastSignalAndStops() {
		Harness.Level(1, 3);
		Host.Run(3);
		GameObject player = GameObject.Find("player");
		PlayerTrainManager driver = player.GetComponent<PlayerTrainManager>();
		TrackItem self = player.GetComponent<TrackItem>();
		// At the start the player's train is subscribed to SignalA1.
		Assert.True(Holds("SignalA1", self));
		Keys(KeyCode.UpArrow, 11);
		Assert.Equal(1f, driver.throttle, 3);
		AITrainManager near = null;
		// Polls up to 50 runs for the first AI train that has switched its sound on.
		for (int i = 0; i < 50 && near == null; i++) {
			Host.Run(1);
			near = Game.AITrains.Select(t => t.GetComponent<AITrainManager>()).FirstOrDefault(a => a.soundActive);
		}
		Assert.NotNull(near);
		// That train's horns are silent when it is found, and some horn is playing 5.5 later.
		Assert.DoesNotContain(near.soundManager.hornManger.hornSounds, h => h.isPlaying);
		Host.Run(5.5f);
		Assert.Contains(near.soundManager.hornManger.hornSounds, h => h.isPlaying);
		Host.Run(12);
		// After 12 more, the speed has reached exactly the maxspeed of 100 set by Harness.Level,
		// and SignalA1 no longer holds the player.
		Assert.Equal(100f, driver.speed, 2);
		Assert.False(Holds("SignalA1", self));
		// Ten DownArrow presses and 7 runs bring the speed to exactly 0. One more run then shows
		// the position unchanged.
		Keys(KeyCode.DownArrow, 10);
		Host.Run(7);
		Assert.Equal(0f, driver.speed);
		Vector3 stopped = player.transform.position;
		Host.Run(1);
		Assert.Equal(stopped, player.transform.position);
	}

	// A stand at the target platform moves the trip on to its next station and route; one far short of it
	// changes nothing; the last station ends the trip.
	[Fact]
	public void PlayerTripGoesStopByStop() {
		Harness.Level(1, 3);
		Host.Run(10);
		TrainController c = GameObject.Find("player").GetComponent<TrainController>();
		string log = "";
		// Each pass accelerates with five presses until current_position passes brake, brakes with
		// five presses, and captures 15 runs of console output. Stopping past 800 leaves target 2
		// with no route message. Stopping past 860 moves the target to 3 and logs the new route.
		// Stopping past 1570 keeps target 3 and ends the trip.
		foreach (float brake in new[] { 800f, 860f, 1570f }) {
			Keys(KeyCode.UpArrow, 5);
			// Single frames, so braking starts in the first frame after brake is passed.
			while (c.current_position < brake)
				Host.Frame();
			Keys(KeyCode.DownArrow, 5);
			log = Harness.Capture(() => Host.Run(15));
			Assert.Equal(brake == 800 ? 2 : 3, c.target_station);
			Assert.Equal(brake == 860, log.Contains("Route to the next station found"));
		}
		Assert.Equal(3, Game.target_station.GetComponent<StationController>().station_id);
		// Index 2 is the last entry of the stations {1, 2, 3}.
		Assert.Equal(2, Game.next_station_index);
		Assert.Contains("Last station reached", log);
		Assert.Equal("Last station reached", Game.messagingSystem.message.text);
	}

	// CameraScripts: each view's mount, follow or orbit target.
	[Fact]
	public void CameraViewsPlaceTheCamera() {
		Harness.Level(1, 3);
		Host.Run(3);
		CameraControls cc = Game.inputController.cameracontrols;
		Camera cam = Cam();
		Transform train = GameObject.Find("trainPlayer").transform;
		// Gives view 8 a known orbit target before the expected table is built.
		cc.otherTarget = GameObject.Find("SignalA2");
		// The expected target or mount for each view index 0 to 9. Views 0 to 2 use cab mounts,
		// view 3 a passenger compartment mount, and view 4 the player. Views 5 to 7 use train
		// mounts, with view 7 on the child at middle_compartment * 2. View 8 uses otherTarget and
		// view 9 the last car.
		Transform[] want = {
			Part("campos0").FindChild("pos0"), Part("campos1"), Part("campos2"),
			train.FindChild("Compartment_passenger01_new(Clone)").FindChild("campos3"), GameObject.Find("player").transform,
			Part("campos5"), Part("campos6"), Part("campos7", PlayerTrainManager.middle_compartment * 2),
			cc.otherTarget.transform, PlayerTrainManager.last.transform };
		for (int v = 0; v < 10; v++) {
			cc.CameraScripts(v);
			// Works out what the view attached the camera to. It checks SmoothFollow, MouseOrbit
			// and SmoothLookAt in that order and takes the target of the first one enabled,
			// falling back to the camera's parent.
			Transform got = cam.GetComponent<SmoothFollow>().enabled ? cam.GetComponent<SmoothFollow>().target
				: cam.GetComponent<MouseOrbit>().enabled ? cam.GetComponent<MouseOrbit>().Target
				: cam.GetComponent<SmoothLookAt>().enabled ? cam.GetComponent<SmoothLookAt>().target : cam.transform.parent;
			Assert.Same(want[v], got);
			// Every switch saves the view as lastCameraAngle. The cabin shows only in views 0 and
			// 1, and UISoundManager source 5 plays only in view 7.
			Assert.Equal(v, PlayerPrefs.GetInt("lastCameraAngle"));
			Assert.Equal(v < 2, CameraControls.cabin.activeSelf);
			Assert.Equal(v == 7, UISoundManager.AS[5].isPlaying);
		}
		// CamRotate is off after view 9. Going back to view 0 turns it on again and sets a field
		// of view of 50.
		Assert.False(cam.GetComponent<CamRotate>().enabled);
		cc.CameraScripts(0);
		Assert.True(cam.GetComponent<CamRotate>().enabled);
		Assert.Equal(50f, cam.fieldOfView);
	}

	// NextCamera steps over disabled views and wraps from 7 to 0, never reaching 8 or 9.
	[Fact]
	public void NextCameraSkipsDisabledViewsAndWraps() {
		Harness.Level(1, 3);
		// Disabling camera3 makes stepping from view 0 skip view 3: 1, 2, 4, 5, 6, 7, then a wrap
		// to 0, then 1.
		PlayerPrefs.SetInt("camera3", 0);
		Host.Run(3);
		CameraControls cc = Game.inputController.cameracontrols;
		Assert.Equal(0, cc.CamCount);
		List<int> seen = new List<int>();
		for (int i = 0; i < 8; i++) {
			cc.NextCamera();
			seen.Add(cc.CamCount);
		}
		Assert.Equal(new[] { 1, 2, 4, 5, 6, 7, 0, 1 }, seen);

		Harness.Level(1, 3);
		for (int i = 1; i < 9; i++)
			PlayerPrefs.SetInt("camera" + i, 0);
		Host.Run(3);
		cc = Game.inputController.cameracontrols;
		// With views 1 to 8 disabled, NextCamera runs on a background thread joined with a 5 s
		// limit. A call that never returned would then fail the test instead of blocking it, and
		// would not keep the process alive. The call ends on view 0.
		System.Threading.Thread next = new System.Threading.Thread(cc.NextCamera) { IsBackground = true };
		next.Start();
		Assert.True(next.Join(5000));
		Assert.Equal(0, cc.CamCount);
	}

	// Pinch zoom in the cab views, the station view, the pantograph animation and the signal view.
	[Fact]
	public void CameraZoomStationPantographAndSignalViews() {
		Harness.Level(1, 3);
		Host.Run(3);
		CameraControls cc = Game.inputController.cameracontrols;
		Camera cam = Cam();
		// Lower and upper field-of-view limits for cab views 0 to 2. View 2 is held at 60.
		float[][] limits = { new[] { 15f, 50f }, new[] { 30f, 60f }, new[] { 60f, 60f } };
		for (int v = 0; v < 3; v++) {
			cc.CameraScripts(v);
			// A 20-unit spread gives 44, 54 and 60 for the three views. A 500 spread clamps to the
			// lower limit, and a 500 pinch back clamps to the upper limit.
			Pinch(100, 120);
			Assert.Equal(new[] { 44f, 54f, 60f }[v], cam.fieldOfView, 3);
			Pinch(100, 600);
			Assert.Equal(limits[v][0], cam.fieldOfView);
			Pinch(600, 100);
			Assert.Equal(limits[v][1], cam.fieldOfView);
		}
		cc.CameraScripts(4);
		// In view 4, StationCamera needs one frame to mount the camera on Left_campos, orbiting
		// campos7 of the middle compartment.
		cc.StationCamera(GameObject.Find("Station2A").GetComponent<TrackItem>());
		Host.Frame();
		Assert.Same(Part("Left_campos"), cam.transform.parent);
		Assert.Same(Part("campos7", PlayerTrainManager.middle_compartment * 2), cam.GetComponent<MouseOrbit>().Target);

		cc.CameraScripts(5);
		GameObject train = GameObject.Find("trainPlayer");
		// The pantograph animation first mounts the camera on the pantograph. After 9, the arms
		// rest at 339 and 359 degrees x, horn sound 3 plays, and the view is back to 5, following
		// campos5.
		cc.Panthograph_Ani(train, true, Direction.forward);
		Assert.Same(Part("pantograph"), cam.transform.parent);
		Host.Run(9);
		Assert.Equal(339f, Part("pantograph2").FindChild("pantograph-01").eulerAngles.x, 0);
		Assert.Equal(359f, Part("pantograph1").FindChild("pantograph-01").eulerAngles.x, 0);
		Assert.True(Game.playerTrainManager.soundManager.hornManger.hornSounds[3].isPlaying);
		Assert.Equal(5, cc.CamCount);
		Assert.Same(Part("campos5"), cam.GetComponent<SmoothFollow>().target);

		cc.CameraScripts(4);
		// Back in view 4, one frame later the camera sits on SignalA1's campos4.
		Host.Frame();
		Assert.Same(GameObject.Find("SignalA1").transform.FindChild("campos4"), cam.transform.parent);
	}

	// Headlight and cab light buttons; at time 4 both start on.
	[Theory]
	[InlineData(0)]
	[InlineData(4)]
	public void LightButtonsSwitchLights(int time) {
		// Time 0 starts with both lights off and time 4 with both on.
		Harness.Level(1, 3, time: time);
		Host.Run(3);
		bool on = time == 4;
		Assert.Equal(on, CameraControls.headLight.activeSelf);
		Assert.Equal(on, CameraControls.cabinLight.activeSelf);
		// The headlight button flips the headlight and ultralightBeam together and leaves the
		// cabin light alone. The cabin light button then flips only that light.
		Game.inputController.HeadLightBtnFunc();
		Assert.Equal(!on, CameraControls.headLight.activeSelf);
		Assert.Equal(!on, CameraControls.ultralightBeam.activeSelf);
		Assert.Equal(on, CameraControls.cabinLight.activeSelf);
		Game.inputController.CabinlLightBtnFunc();
		Assert.Equal(!on, CameraControls.cabinLight.activeSelf);
	}

	// ChangingSignal: each lamp shows its signal's state.
	[Fact]
	public void SignalLampsShowState() {
		Harness.Level(1, 3);
		Host.Run(3);
		SignalController[] signals = Host.SceneObjects.Select(g => g.GetComponent<SignalController>()).Where(s => s != null).ToArray();
		// The level has 12 signals, at least one of them green.
		Assert.Equal(12, signals.Length);
		Assert.Contains(signals, s => s.state == SignalState.Green);
		// Each SignalRed renderer has exactly one material, and it matches signal_mat indexed by
		// the state's enum value. Single throws if there are none or several.
		foreach (SignalController s in signals)
			Assert.Equal(Game.inputController.signal_mat[(int)s.state].name, s.transform.FindChild("SignalRed").GetComponent<Renderer>().materials.Single().name);
	}

	// Key C wrecks the player's train.
	[Fact]
	public void CrashBreaksPlayerTrain() {
		Harness.Level(1, 3);
		Host.Run(3);
		GameObject train = GameObject.Find("trainPlayer");
		// The train is set moving before the crash.
		Keys(KeyCode.UpArrow, 5);
		Host.Run(5);
		Host.PressKey(KeyCode.C);
		Host.Frame();
		// From the frame after C, the wreck no longer moves, and the train's controllers, track
		// items and spline walkers are all disabled.
		Vector3 wreck = Game.player.transform.position;
		Host.Run(1);
		Assert.Equal(wreck, Game.player.transform.position);
		Assert.All(train.GetComponentsInChildren<TrainController>(), c => Assert.False(c.enabled));
		Assert.All(train.GetComponentsInChildren<CompartmentController>(), c => Assert.False(c.enabled));
		Assert.All(train.GetComponentsInChildren<TrackItem>(), c => Assert.False(c.enabled));
		Assert.All(train.GetComponentsInChildren<SplineWalkerDistance>(), c => Assert.False(c.enabled));
		MeshRenderer[] parts = train.GetComponentsInChildren<MeshRenderer>();
		// Five mesh parts each gain a BoxCollider and a force of 50 up and 30 sideways in either
		// direction.
		Assert.Equal(5, parts.Length);
		foreach (MeshRenderer part in parts) {
			Assert.NotNull(part.GetComponent<BoxCollider>());
			Rigidbody body = part.GetComponent<Rigidbody>();
			Assert.Equal(50f, body.force.y);
			Assert.Equal(30f, System.Math.Abs(body.force.x));
		}
		// A second C adds no force: every part's y stays at 50.
		Host.PressKey(KeyCode.C);
		Host.Frame();
		Assert.All(parts, p => Assert.Equal(50f, p.GetComponent<Rigidbody>().force.y));
	}

	// Master volume from sound1 and the engine volume heard by the trains.
	[Fact]
	public void SoundVolumes() {
		Harness.Level(1, 3);
		// Saved before the frames run, so the master volume starts at 0.4.
		PlayerPrefs.SetFloat("sound1", 0.4f);
		Host.Run(3);
		Assert.Equal(0.4f, AudioListener.volume);
		// After volumeControl(0) and one frame, every active train's engine source is at 0.05.
		// volumeControl(1) then gives the player's source 0.3.
		UISoundManager.volumeControl(0);
		Host.Frame();
		TrainSoundManager[] sounds = Host.SceneObjects.Select(g => g.GetComponent<TrainSoundManager>()).Where(s => s != null && s.gameObject.activeInHierarchy).ToArray();
		Assert.NotEmpty(sounds);
		Assert.All(sounds, s => Assert.Equal(0.05f, s.GetComponent<AudioSource>().volume));
		UISoundManager.volumeControl(1);
		Host.Frame();
		Assert.Equal(0.3f, Game.playerTrainManager.soundManager.GetComponent<AudioSource>().volume);
	}

	// Weather 3 rains, 4 storms; both turn the aerial view 7 into the cab view.
	[Theory]
	[InlineData(3)]
	[InlineData(4)]
	public void WeatherShowsRainOrStorm(int weather) {
		Harness.Level(1, 3, weather: weather);
		Host.Run(3);
		// Weather 3 shows only Rain, and weather 4 only Storm.
		Assert.Equal(weather == 3, CameraControls.Rain.activeSelf);
		Assert.Equal(weather == 4, CameraControls.Storm.activeSelf);
		CameraControls cc = Game.inputController.cameracontrols;
		// Asking for view 7 in either weather lands on view 0, with the camera on campos0's pos0,
		// and the second rain and storm children active.
		cc.CameraScripts(7);
		Assert.Equal(0, cc.CamCount);
		Assert.Same(Part("campos0").FindChild("pos0"), Cam().transform.parent);
		Assert.True(cc.rainChild[1].activeSelf && cc.stormChild[1].activeSelf);
	}

	// SpawnEnemy tries stops one, then two away, never three.
	[Theory]
	[InlineData(3, 1)]
	[InlineData(4, 0)]
	public void AiTargetIsOneOrTwoStopsAway(int only, int count) {
		Harness.Level(2, 3);
		// Set before any frame runs, so the spawn sees the single target. Target 3, two stops from
		// 1, gives one AI train bound for 3. Target 4, three stops away, gives none.
		GameObject.Find("Station1A").GetComponent<StationController>().possible_targets = new List<int> { only };
		Host.Run(3);
		AITrainManager[] from1 = Game.AITrains.Select(t => t.GetComponent<AITrainManager>()).Where(a => a.current_station == 1).ToArray();
		Assert.Equal(count, from1.Length);
		Assert.All(from1, a => Assert.Equal(3, a.GetComponent<TrainController>().target_station));
	}

	// getUniqueID never repeats a name even when the pools are as small as the trains.
	[Fact]
	public void AiNamesStayUniqueInSmallPools() {
		for (int seed = 1; seed <= 6; seed++) {
			Harness.Level(1, 3, seed: seed);
			TrainController marker = Prefabs.EngineMarkers[0].GetComponent<TrainController>();
			// For each seed, both name pools of the engine marker are cut to their first five
			// names before spawning.
			marker.trainName = marker.trainName.Take(5).ToArray();
			marker.freightTrainName = marker.freightTrainName.Take(5).ToArray();
			Host.Run(3);
			string[] names = Game.AITrains.Select(t => t.name).ToArray();
			Assert.Equal(names.Length, names.Distinct().Count());
		}
	}
}
