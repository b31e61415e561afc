using System.Collections.Generic;
using UnityEngine;
using static Build;

/// <summary>
/// The level TrackSet1: four stations on a double track, track A run forward and track B run
/// backward, two signals between neighbouring stations, a crossover near each end so that trains
/// can turn back, and a speed limit on each track.
/// </summary>
public static class LevelScene {
	public static readonly float[] StationX = { 200, 900, 1600, 2300 };
	public const float TrackLength = 2600;

	public static void Build() {
		BuildTrack();
		BuildGame();
	}

	/// <summary>
	/// The track, the stations, signals and crossovers, the train spawner and the train manager.
	/// </summary>
	public static void BuildTrack() {
		Obj("GameController").AddComponent<GameController>();
		CurvySpline a = Track("TrackA", 0);
		CurvySpline b = Track("TrackB", 6);
		for (int s = 1; s <= 4; s++) {
			List<int> forward = new List<int>(), backward = new List<int>();
			for (int t = s + 1; t <= 4; t++)
				forward.Add(t);
			for (int t = 1; t < s; t++)
				backward.Add(t);
			Station(a, s, Direction.forward, 1, PlatFormPosition.left, forward);
			Station(b, s, Direction.backward, 2, PlatFormPosition.right, backward);
		}
		// Two signals between neighbouring stations. Past a middle platform the first stands 40 on, so a
		// leaving train soon frees the platform, and the second 130 further, so that train passes it, and
		// the trains behind look again, once its last coach has cleared the first.
		float[] signalsA = { 550, 750, 940, 1070, 1640, 1770 }, signalsB = { 730, 860, 1430, 1560, 1800, 2000 };
		for (int i = 0; i < 6; i++) {
			Signal("SignalA" + (i + 1), a, signalsA[i]);
			Signal("SignalB" + (i + 1), b, signalsB[i]);
		}
		// Each speed limit stands between an end platform and its crossover: a train that has turned there
		// and is crossing over no longer stands beside the platform, so the next may be routed in behind it.
		Item("SpeedLimitA", a, 2150, TrackItemType.speedlimit);
		Item("SpeedLimitB", b, 300, TrackItemType.speedlimit);
		Crossover("Crossover1", b, 450, Direction.forward, a, 480, Direction.backward);
		Crossover("Crossover2", a, 2050, Direction.backward, b, 2020, Direction.forward);

		GameObject trackSet = Obj("TrackSet");
		TrackSet set = trackSet.AddComponent<TrackSet>();
		set.stations = new[] { 1, 2, 3, 4 };
		set.high_terrains = new[] { Prefabs.HighTerrain };
		trackSet.AddComponent<TrackSetData>().stationIDs = new List<int> { 1, 2, 3, 4 };

		TrainSpawner spawner = Obj("TrainSpawner").AddComponent<TrainSpawner>();
		spawner.indian_train_engines = Prefabs.Engines;
		spawner.Engine = Prefabs.EngineMarkers;
		spawner.indian_train_compart = Prefabs.Coaches;
		spawner.indian_last_compart = Prefabs.Tails;
		spawner.Compartment = Prefabs.CompartmentMarker;
		Obj("TrainManager").AddComponent<TrainManager>();
	}

	/// <summary>
	/// What the game scene adds around the track: the canvas, the crash manager, terrain, weather
	/// and the object whose start builds the game.
	/// </summary>
	static void BuildGame() {
		Obj("Canvas").AddComponent<FeatureManager>();
		Obj("CrashManager").AddComponent<CrashManager>();
		Obj("cloning_lowdetail");
		Obj("medium_terrain");
		for (int i = 0; i < 3; i++)
			Obj("Building" + i, null, 100 + 700 * i, 0, 30).tag = "static";
		Obj("PeopleManager").AddComponent<PeopleManager>();
		GameObject rain = Obj("Rain");
		Obj("FX_Rain0", rain);
		Obj("FX_Rain1", rain);
		GameObject storm = Obj("Storm");
		Obj("FX_Storm0", storm);
		Obj("FX_Storm1", storm);
		Obj("Gameinstantiator").AddComponent<Gameinstantiator>();
	}

	static CurvySpline Track(string name, float z) {
		GameObject go = Obj(name);
		CurvySpline spline = go.AddComponent<CurvySpline>();
		spline.points = new[] { new Vector3(0, 0, z), new Vector3(TrackLength, 0, z) };
		go.AddComponent<TrackType>().track = spline;
		return spline;
	}

	static TrackItem Item(string name, CurvySpline track, float distance, TrackItemType type) {
		GameObject go = Obj(name);
		SplineAlign align = go.AddComponent<SplineAlign>();
		align.Spline = track;
		align.Distance = distance;
		TrackItem item = go.AddComponent<TrackItem>();
		item.trackItemType = type;
		return item;
	}

	static void Station(CurvySpline track, int id, Direction direction, int platform, PlatFormPosition side, List<int> targets) {
		TrackItem item = Item("Station" + id + (direction == Direction.forward ? "A" : "B"), track, StationX[id - 1], TrackItemType.station);
		StationController station = item.gameObject.AddComponent<StationController>();
		station.station_id = id;
		station.direction = direction;
		station.platform_id = platform;
		station.platformPosition = side;
		station.possible_targets = targets;
	}

	static void Signal(string name, CurvySpline track, float distance) {
		GameObject go = Item(name, track, distance, TrackItemType.Signal).gameObject;
		go.AddComponent<SignalController>();
		MeshRenderer lamp = Obj("SignalRed", go, 0, 5, 0).AddComponent<MeshRenderer>();
		lamp.materials = new[] { Mat("SignalRed") };
		Obj("campos4", go, 3, 4, -10);
		go.AddComponent<ChangingSignal>().signalitem = go;
	}

	/// <summary>
	/// A crossover from end CP000 on one track to end CP001 on the other; each end lets in the
	/// trains that travel its track the given way.
	/// </summary>
	static void Crossover(string name, CurvySpline from, float fromDistance, Direction fromEntry, CurvySpline to, float toDistance, Direction toEntry) {
		GameObject go = Obj(name);
		CurvySpline spline = go.AddComponent<CurvySpline>();
		spline.points = new[] { from.DistanceToPoint(fromDistance), to.DistanceToPoint(toDistance) };
		TrackItem[] ends = { End("CP000", go, from, fromDistance), End("CP001", go, to, toDistance) };
		ConnectingTrack crossover = go.AddComponent<ConnectingTrack>();
		crossover.spline = spline;
		crossover.connectedTrackItems = ends;
		crossover.directionCompatible = new[] { fromEntry, toEntry };
	}

	static TrackItem End(string name, GameObject crossover, CurvySpline track, float distance) {
		GameObject go = Obj(name, crossover);
		go.transform.position = track.DistanceToPoint(distance);
		TrackItem item = go.AddComponent<TrackItem>();
		item.trackItemType = TrackItemType.trackchange;
		item.connected_track = track;
		item.track_position = distance;
		return item;
	}
}
