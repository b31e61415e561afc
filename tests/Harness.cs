using System;
using System.IO;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game as the example does, and captures what it prints.
/// </summary>
public static class Harness {
	public static string Capture(Action action) {
		TextWriter old = Console.Out;
		StringWriter output = new StringWriter();
		Console.SetOut(output);
		try {
			action();
		} finally {
			Console.SetOut(old);
		}
		return output.ToString();
	}

	/// <summary>
	/// The level's track alone, with the statics the game would have set: trains are spawned by the
	/// test through the TrainManager.
	/// </summary>
	public static void Track(int seed = 1) {
		Setup.Start(seed);
		Host.RegisterScene("Track", LevelScene.BuildTrack);
		Host.LoadScene("Track");
		Game.gameData = new GameObject("GameData").AddComponent<GameData>();
		Game.trackSet = GameObject.Find("TrackSet").GetComponent<TrackSet>();
		Game.trainManager = GameObject.Find("TrainManager").GetComponent<TrainManager>();
		Game.inputController = ((GameObject)UnityEngine.Object.Instantiate(Resources.Load("InputController"))).GetComponent<InputController>();
		Game.stationIDs = GameObject.Find("TrackSet").GetComponent<TrackSetData>().stationIDs;
		Game.total_val = 0;
		Game.isInitialised = true;
		Host.Frame();
	}

	/// <summary>
	/// A train of the given engine and coaches standing at a platform of station from that leads to
	/// target, as Game.SpawnEnemy builds one; ai adds the AI driver.
	/// </summary>
	public static TrainController Spawn(int from, int target, bool ai = false, int engine = 0, int coach = 0, int coaches = 3) {
		TrackItem station = Game.trackSet.getStation(from, target);
		GameObject train = new GameObject("train" + from + "to" + target);
		int[] ids = new int[coaches];
		for (int i = 0; i < coaches; i++)
			ids[i] = coach;
		GameObject marker = Game.trainManager.indianTrainGeneratingOnepoint(engine, ids, coaches, station, train);
		marker.name = "engine" + from + "to" + target;
		marker.transform.parent = train.transform;
		TrainController controller = marker.GetComponent<TrainController>();
		controller.target_station = target;
		if (ai) {
			AITrainManager driver = marker.AddComponent<AITrainManager>();
			driver.current_station = from;
		}
		Host.Frame();
		return controller;
	}

	/// <summary>
	/// The menus' trip started: the level loaded with the game built by Gameinstantiator.
	/// </summary>
	public static void Level(int from = 1, int to = 2, int weather = 0, int time = 0, int engine = 0, int coach = 0, int cars = 3, int seed = 1) {
		Setup.Start(seed);
		Host.Frame();
		GameData data = Game.gameData;
		int step = to > from ? 1 : -1;
		data.stations = new int[Math.Abs(to - from) + 1];
		for (int i = 0; i < data.stations.Length; i++)
			data.stations[i] = from + i * step;
		data.number_of_stations = data.stations.Length;
		data.starting_station = from - 1;
		data.ending_station = to - 1;
		data.weather = weather;
		data.time = time;
		data.engine_id = engine;
		data.compartment_id = coach;
		data.number_of_cars = cars;
		data.tier = 1;
		Menu.level = 1;
		PlayerTrainManager.maxspeed = 100;
		MenuITS.uiManager.MenuList[(int)MenuType.quickmode].GetComponent<QuickModeMenu>().loadingScreen.DrawScreen();
		Host.Frame();
	}
}
