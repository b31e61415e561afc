using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class TrackTests {
	static TrackItem I(string name) { return GameObject.Find(name).GetComponent<TrackItem>(); }
	static TrackItem End(int crossover, string end) { return GameObject.Find("Crossover" + crossover).transform.FindChild(end).GetComponent<TrackItem>(); }
	static ConnectingTrack C2 { get { return GameObject.Find("Crossover2").GetComponent<ConnectingTrack>(); } }
	static TrackItem Me(TrainController t) { return t.GetComponent<TrackItem>(); }
	static string Aspects() { return string.Concat(new[] { 1, 2, 3, 4, 5, 6 }.Select(i => GameObject.Find("SignalA" + i).GetComponent<SignalController>().state.ToString()[0])); }

	static void Refresh(float seconds = 5) {
		GameController.trackManager.refreshAllTrains();
		Host.Run(seconds);
	}

	static void Drive(TrainController t, float speed, float seconds) {
		for (float s = 0; s < seconds; s += Time.deltaTime) {
			t.current_speed = speed;
			t.MyUpdate(true);
			Host.Frame();
		}
	}

	// A train built at station 4's forward platform and turned round, bound for 3 when routed.
	static TrainController Turned(bool routed = true) {
		GameObject train = new GameObject("turned");
		GameObject engine = Game.trainManager.indianTrainGeneratingOnepoint(0, new[] { 0, 0, 0 }, 3, I("Station4A"), train);
		engine.transform.parent = train.transform;
		Host.Frame();
		Game.trainManager.SwappingTrainOnepoint(engine.GetComponent<TrackItem>());
		TrainController t = engine.GetComponent<TrainController>();
		if (routed)
			t.target_station = 3;
		t.MyUpdate(true);
		return t;
	}

	static List<SplineWalkerDistance> Markers(TrackItem item) {
		List<SplineWalkerDistance> markers = new List<SplineWalkerDistance>();
		for (; item != null; item = item.trackItemType == TrackItemType.Train ? item.GetComponent<TrainController>().connected_items[1] : item.GetComponent<CompartmentController>().connected_items[1])
			markers.Add(item.GetComponent<SplineWalkerDistance>());
		return markers;
	}

	static List<TrackItem> Path(TrainController t) { return t.pathFinder.selected_path.path; }

	// Job: a route to the target platform, straight on or over a crossover.
	[Fact]
	public void RouteEndsAtTargetPlatformFacingTheTrain() {
		Harness.Track();
		TrainController straight = Harness.Spawn(1, 3), turned = Turned();
		Refresh();
		Assert.Same(I("Station3A"), Path(straight).Last());
		Assert.Equal(straight.direction, Path(straight).Last().GetComponent<StationController>().direction);
		List<TrackItem> over = Path(turned);
		Assert.Same(I("Station3B"), over.Last());
		Assert.Equal(Direction.backward, turned.direction);
		Assert.Equal(over.IndexOf(End(2, "CP000")) + 1, over.IndexOf(End(2, "CP001")));
	}

	// Job: reservations set the aspects and the crossover.
	[Fact]
	public void AspectsStepDownInFrontOfAnotherTrainsReservation() {
		Harness.Track();
		TrackItem other = Me(Harness.Spawn(2, 1));
		TrainController t = Harness.Spawn(1, 4);
		Refresh();
		Assert.Equal("GGGGGG", Aspects());
		End(2, "CP000").subscribe(other, End(2, "CP001"));
		Assert.False(C2.switchTracks);
		GameController.trackManager.unsubscribeAll(t);
		Assert.True(C2.switchTracks);
		Refresh();
		Assert.Same(I("Station4A"), Path(t).Last());
		Assert.Equal("GGGGYR", Aspects());
		End(2, "CP000").removeSubscription(other, End(2, "CP001"));
		I("SignalA6").subscribe(other, null);
		GameController.trackManager.unsubscribeAll(t);
		Refresh();
		Assert.Equal("GGGYR", Aspects().Substring(0, 5));
		I("Station4A").subscribe(other, null);
		GameController.trackManager.unsubscribeAll(t);
		t.MyUpdate(true);
		Refresh();
		Assert.Null(t.pathFinder.selected_path);
		Assert.Equal(SignalState.Red, I("SignalA1").GetComponent<SignalController>().state);
	}

	// Job: passing a signal releases it and lets the train behind go.
	[Fact]
	public void PassingASignalReleasesItForTheTrainBehind() {
		Harness.Track();
		TrainController front = Harness.Spawn(2, 3), behind = Harness.Spawn(1, 2);
		behind.MyUpdate(true);
		Refresh();
		Assert.Null(behind.pathFinder.selected_path);
		Assert.Equal('R', Aspects()[0]);
		Drive(front, 40, 9.5f);
		Assert.Equal(0, I("SignalA3").getSubscribedNumber());
		Assert.DoesNotContain(I("SignalA3"), Path(front));
		Drive(front, 40, 5);
		Host.Run(4);
		Assert.Same(I("Station2A"), Path(behind).Last());
		Assert.Equal('G', Aspects()[0]);
	}

	// Job: trains built on the platform's spline, markers spaced by the bodies.
	[Fact]
	public void TrainsAreBuiltAsChainsOfMarkers() {
		Harness.Track();
		TrainController t = Harness.Spawn(2, 3, engine: 2, coach: 1, coaches: 2);
		Host.Frame();
		List<SplineWalkerDistance> m = Markers(Me(t));
		Assert.Equal(new float[] { 902, 880, 865, 850, 835 }, m.Select(w => w.Distance));
		Assert.All(m, w => Assert.Same(GameObject.Find("TrackA").GetComponent<CurvySpline>(), w.Spline));
		string[] bodies = { "Train3_new(Clone)", "TrainGoods_c(Clone)", "TrainGoods_c(Clone)", "TrainGoods-End_c(Clone)" };
		PhysicalPosition[] placed = t.transform.parent.GetComponentsInChildren<PhysicalPosition>();
		Assert.Equal(bodies, placed.Select(p => p.name));
		for (int i = 0; i < placed.Length; i++)
			Assert.Equal((m[i].Distance + m[i + 1].Distance) / 2, placed[i].transform.position.x, 3);

		GameObject two = new GameObject("two");
		m = Markers(Game.trainManager.indianTrainGeneratingTwopoint(2, new[] { 1, 1 }, 2, I("Station2A"), two).GetComponent<TrackItem>());
		float[] gaps = m.Zip(m.Skip(1), (a, b) => a.InitialDistance - b.InitialDistance).ToArray();
		Assert.Equal(new[] { 22 * 0.8f, 2.2f + 1.5f, 15 * 0.8f, 1.5f + 1.5f, 15 * 0.8f }, gaps, new FloatEq());
	}

	class FloatEq : IEqualityComparer<float> {
		public bool Equals(float a, float b) { return Mathf.Abs(a - b) < 0.001f; }
		public int GetHashCode(float f) { return 0; }
	}

	// Job: carriages follow the engine over a set crossover, or straight on.
	[Theory, InlineData(true), InlineData(false)]
	public void CarriagesFollowTheSwitch(bool routed) {
		Harness.Track();
		TrainController t = Turned(routed);
		if (routed)
			Refresh();
		Assert.Equal(routed, C2.switchTracks);
		Drive(t, -16.4f, 20);
		List<SplineWalkerDistance> m = Markers(Me(t));
		Assert.All(m, w => Assert.Equal(routed ? "TrackB" : "TrackA", w.Spline.name));
		Assert.All(m.Zip(m.Skip(1), (a, b) => b.Distance - a.Distance), gap => Assert.Equal(20, gap, 2));
		Assert.Equal(0, End(2, "CP000").getSubscribedNumber() + End(2, "CP001").getSubscribedNumber());
	}

	static void Until(System.Func<bool> done, float seconds) {
		for (float s = 0; s < seconds && !done(); s += Time.deltaTime)
			Host.Frame();
		Assert.True(done());
	}

	// Job: AI trains run, stop at their target, go on ahead from a middle station and turn round at
	// the end. The one behind meets Yellow, then Red, while the first stands on the crossover, and
	// goes on once it has crossed.
	[Fact]
	public void AITrainsRunStopGoOnAndTurnBack() {
		Harness.Track();
		TrackItem other = Me(Harness.Spawn(2, 1));
		I("SignalB6").subscribe(other, null);
		TrainController first = Harness.Spawn(3, 4, ai: true), behind = Harness.Spawn(2, 3, ai: true);
		Refresh(0);
		Until(() => behind.target_station == 4, 150);
		Assert.InRange(1600 - behind.current_position, 0, 50);
		Assert.Equal(new[] { 3, 3 }, new[] { behind.GetComponent<AITrainManager>().current_station, first.target_station });
		Assert.Equal(Direction.forward, behind.direction);
		Assert.Equal(Direction.backward, first.direction);
		List<string> seen = new List<string>();
		Until(() => {
			TrackItem signal = behind.track_item[3];
			if (signal != null && !seen.Contains(signal.name + " " + signal.GetComponent<SignalController>().state))
				seen.Add(signal.name + " " + signal.GetComponent<SignalController>().state);
			return behind.current_speed == 0 && signal != null && signal.name == "SignalA6";
		}, 120);
		Assert.Equal(new[] { "SignalA5 Yellow", "SignalA6 Red" }, seen.Skip(seen.Count - 2));
		Assert.InRange(1770 - behind.current_position, 0, 50);
		Assert.True(first.is_connecting_spline || End(2, "CP000").getSubscribedItem(0) == Me(first));
		I("SignalB6").removeSubscription(other, null);
		Refresh(30);
		Until(() => behind.target_station == 3, 90);
		Assert.Equal(Direction.backward, behind.direction);
		Assert.True(first.current_position < 1900);
	}

	// Rule: an AI train stops at its target platform even with a clear signal just before it.
	[Fact]
	public void AITrainStopsAtItsTargetPastAClearSignal() {
		Harness.Track();
		TrackItem signal = I("SignalA2");
		GameController.trackManager.removeTrackItem(signal);
		signal.track_position = 870;
		GameController.trackManager.AddTrackItem(signal);
		TrainController t = Harness.Spawn(1, 2, ai: true);
		Refresh(0);
		Until(() => t.target_station != 2, 120);
		Assert.InRange(900 - t.current_position, 0, 50);
	}

	// Rule: a train that has come to its target and waits for the platform that leads on searches no
	// route meanwhile, so it cannot keep one to the station it stands at.
	[Fact]
	public void ArrivedTrainSearchesNoRouteWhileWaiting() {
		Harness.Track();
		TrainController standing = Harness.Spawn(4, 3), t = Harness.Spawn(3, 4, ai: true);
		GameController.trackManager.unsubscribeAll(standing);
		standing.FlushNextTrackItems();
		Until(() => t.isReverse, 120);
		Refresh(10);
		Assert.Null(t.pathFinder.selected_path);
		Assert.Equal(4, t.target_station);
		Drive(standing, -16.4f, 25);
		Until(() => t.target_station == 3, 10);
		Host.Run(5);
		Assert.Same(I("Station3B"), Path(t).Last());
	}

	// Rule: a train that passes an item while it searches drops that search, so its route starts
	// where it stands.
	[Fact]
	public void PassingAnItemDropsTheSearchUnderWay() {
		Harness.Track();
		TrainController t = Turned(false);
		Drive(t, -40, (t.current_position - 2151.5f) / 40);
		t.target_station = 3;
		Drive(t, 0, 0.01f);
		Until(() => t.pathFinder.isFindingPath, 10);
		Drive(t, -40, 0.1f);
		Refresh(8);
		Assert.Equal(new[] { End(2, "CP000"), End(2, "CP001"), I("SignalB6"), I("SignalB5"), I("Station3B") }, Path(t));
	}

	// Rule: a search that meets a crossover with no far end still ends, and the next one routes
	// the train once the end is there.
	[Fact]
	public void SearchEndsAtACrossoverWithoutFarEnd() {
		Harness.Track();
		TrackItem far = C2.connectedTrackItems[1];
		C2.connectedTrackItems[1] = null;
		TrainController t = Turned();
		Refresh(8);
		Assert.False(t.pathFinder.isFindingPath);
		Assert.Null(t.pathFinder.selected_path);
		C2.connectedTrackItems[1] = far;
		GameController.trackManager.unsubscribeAll(t);
		Host.Run(8);
		Assert.Same(I("Station3B"), Path(t).Last());
	}

	// Rule: a computer train takes the subscription route with the fewest trains, wherever it
	// stands among the routes found.
	[Fact]
	public void AiTrainTakesALaterRouteThroughFewTrains() {
		Harness.Track();
		TrainPathFinder finder = Harness.Spawn(1, 3, ai: true).pathFinder;
		PathType blocked = new PathType(), through = new PathType();
		finder.paths = new List<PathType> { blocked, through };
		finder.path_info = new List<TrainPathFinder.PathInfo> { new TrainPathFinder.PathInfo(), new TrainPathFinder.PathInfo() };
		finder.setPathState(TrainPathFinder.PathSelectState.no_way, 0);
		finder.setPathState(TrainPathFinder.PathSelectState.subscription, 1);
		finder.path_info[1].AddTrain("other");
		Assert.Same(through, finder.selectPath());
	}

	// Rule: reservations are first come first served, one per train; the switch follows the first.
	[Fact]
	public void ReservationsAreFirstComeFirstServed() {
		Harness.Track();
		TrackItem x = Me(Harness.Spawn(1, 3)), y = Me(Harness.Spawn(2, 1));
		TrackItem cp0 = End(2, "CP000"), cp1 = End(2, "CP001");
		cp0.subscribe(x, cp1);
		cp0.subscribe(y, I("Station4A"));
		cp0.subscribe(x, I("Station4A"));
		Assert.Equal(2, cp0.getSubscribedNumber());
		Assert.Same(cp1, cp0.getSubscribedNext(x));
		Assert.True(C2.switchTracks);
		Assert.True(C2.getSwitchState(x));
		Assert.False(C2.getSwitchState(y));
		Assert.False(C2.compareWithFirstElement(y, cp0));
		Assert.True(C2.compareWithFirstElement(x, cp0));
		Assert.True(C2.compareWithFirstElement(y, cp1));
		cp0.removeSubscription(x, null);
		Assert.Same(y, cp0.getSubscribedItem(0));
		Assert.False(C2.switchTracks);
	}

	// Rule: a platform is offered only when leading to the target and free: no train within 50 units
	// but one that has arrived there.
	[Fact]
	public void GetStationSkipsOccupiedPlatformsAndNeedsARoute() {
		Harness.Track();
		Assert.Same(I("Station2A"), Game.trackSet.getStation(2, 3));
		Assert.Same(I("Station2B"), Game.trackSet.getStation(2, 1));
		Assert.Null(Game.trackSet.getStation(4, 4));
		TrainController near = Harness.Spawn(1, 2);
		Drive(near, 16.4f, 36);
		Assert.Same(Me(near), I("Station2A").adjacent_track_items[1]);
		Assert.Same(I("Station2A"), Game.trackSet.getStation(2, 3));
		TrainController t = Harness.Spawn(2, 3);
		Assert.Null(Game.trackSet.getStation(2, 3));
		Assert.Same(I("Station2B"), Game.trackSet.getStation(2, 1));
		t.target_station = 2;
		Assert.Same(I("Station2A"), Game.trackSet.getStation(2, 3));
	}

	// Rule: distances along the route, over a crossover too; unsubscribeAll drops the route.
	[Fact]
	public void RouteDistancesAndUnsubscribeAll() {
		Harness.Track();
		TrainController straight = Harness.Spawn(1, 3), turned = Turned();
		Refresh();
		Assert.Equal(1398, straight.pathFinder.getDistanceToStation(), 2);
		Assert.Equal(348, straight.pathFinder.getDistanceToSignal(), 2);
		float over = C2.spline.Length;
		Assert.Equal(152 + over + 420, turned.pathFinder.getDistanceToStation(), 2);
		Assert.Equal(152 + over + 20, turned.pathFinder.getDistanceToSignal(), 2);
		GameController.trackManager.unsubscribeAll(turned);
		Assert.Null(turned.pathFinder.selected_path);
		Assert.False(turned.pathFinder.isPossibilitiesFound);
		Assert.All(new[] { End(2, "CP000"), End(2, "CP001"), I("SignalB6"), I("Station3B") }, i => Assert.Equal(0, i.getSubscribedNumber()));
		Assert.Equal(1, I("Station3A").getSubscribedNumber());
	}
}
