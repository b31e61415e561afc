/*
 * Tests of game scripts, run in a test host: each test first calls Setup.Start(1), then builds
 * objects or calls static features and moves time on with Host.Run or Host.Frame. Results are read
 * from saved PlayerPrefs, from console text caught by Harness.Capture, or from the last opened URL
 * in Host.LastURL.
 */
using System;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ScriptTests {
	// Graphics auto-level: ~30 fps gives Medium, then the checker removes itself 4 s later.
	[Fact]
	public void FrameRateCheckSetsMediumAndRemovesItself() {
		Setup.Start(1);
		GameObject go = new GameObject("Checkframerate");
		go.AddComponent<CheckFrameRate>();
		// Running 20.5 s lets the check finish and save a level; the separate 4 s run after the
		// asserts is what should remove the object.
		string output = Harness.Capture(() => Host.Run(20.5f));
		Assert.Equal(1, PlayerPrefs.GetInt("advanced0"));
		Assert.Contains("Toast: Graphics set to Medium", output);
		// Unity's overloaded == makes a destroyed object equal null, so this shows the object
		// still exists.
		Assert.False(go == null);
		Host.Run(4);
		Assert.True(go == null);
	}

	// Thresholds' other branches: above 43 High, below 30 Low.
	[Theory]
	[InlineData(43.5f, 2, "High")]
	[InlineData(29.5f, 0, "Low")]
	public void FrameRateThresholds(float average, int level, string word) {
		Setup.Start(1);
		CheckFrameRate check = new GameObject("Checkframerate").AddComponent<CheckFrameRate>();
		// Ten thousand samples of the chosen rate are fed in before any frame runs, so the test's
		// value, not the host's frame rate, decides the level.
		for (int i = 0; i < 10000; i++)
			check.calculateAverage(average);
		string output = Harness.Capture(() => Host.Run(20.5f));
		// A default of -1 means a missing key fails even the Low case, where level 0 would match
		// GetInt's usual default.
		Assert.Equal(level, PlayerPrefs.GetInt("advanced0", -1));
		Assert.Contains("Toast: Graphics set to " + word, output);
	}

	// Doors: opening and closing reach the end angle in each direction.
	[Theory]
	[InlineData(true, true, 180f, 270f)]
	[InlineData(true, false, 0f, 90f)]
	[InlineData(false, true, 180f, 90f)]
	[InlineData(false, false, 0f, 270f)]
	public void DoorOpensAndCloses(bool clockwise, bool right, float closed, float open) {
		Setup.Start(1);
		DoorScript door = new GameObject("door").AddComponent<DoorScript>();
		door.clockwise = clockwise;
		door.right = right;
		door.transform.localEulerAngles = new Vector3(0, 0, closed);
		Host.Frame();
		door.OpenDoor();
		Host.Run(3);
		// Unity reports localEulerAngles in 0 to 360, so a quarter turn back from 0 reads 270, not
		// -90; the 3 is the decimal precision.
		Assert.Equal(open, door.transform.localEulerAngles.z, 3);
		door.CloseDoor();
		Host.Run(3);
		Assert.Equal(closed, door.transform.localEulerAngles.z, 3);
	}

	// Support mail: a mailto with %20 for spaces, never '+'.
	[Theory]
	[InlineData(1)]
	[InlineData(2)]
	public void SupportMailEscapesSpaces(int kind) {
		Setup.Start(1);
		FeatureManager.SendEmail(kind);
		string url = Host.LastURL;
		Assert.StartsWith("mailto:support@games.example?subject=", url);
		Assert.DoesNotContain("+", url);
		// Splitting at "&body=" checks the subject and the body separately.
		int body = url.IndexOf("&body=");
		Assert.Contains("%20", url.Substring(0, body));
		Assert.Contains("Game%20Version%3A%20" + AdScript.version, url.Substring(body));
	}

	// Route lists: trains and coaches go, path and directions stay in step.
	[Fact]
	public void RemoveTrainsKeepsPathAndDirectionsInStep() {
		Setup.Start(1);
		// Items 0 to 7: trains at 0 and 2 and coaches at 3, 4 and 7 go, leaving items 1, 5 and 6
		// with directions backward, forward, backward.
		TrackItemType[] types = { TrackItemType.Train, TrackItemType.station, TrackItemType.Train, TrackItemType.Compartment,
			TrackItemType.Compartment, TrackItemType.Signal, TrackItemType.trackchange, TrackItemType.Compartment };
		PathType p = new PathType();
		for (int i = 0; i < types.Length; i++) {
			TrackItem item = new GameObject("item" + i).AddComponent<TrackItem>();
			item.trackItemType = types[i];
			p.Add(item, i == 1 || i == 6 ? Direction.backward : Direction.forward);
		}
		p.removeTrains();
		Assert.Equal(new[] { "item1", "item5", "item6" }, p.path.ConvertAll(t => t.name));
		Assert.Equal(new[] { Direction.backward, Direction.forward, Direction.backward }, p.directions.ConvertAll(d => d.direction));
	}

	// Coming soon: the panel shows record game_id; without the server it stays blank.
	[Fact]
	public void ComingSoonPanelShowsRecordOrStaysBlank() {
		Setup.Start(1);
		Host.Run(1);
		Assert.Equal(new[] { "Quillhaven Freight", "0.4", "Heavy goods trains on mountain grades", "Summer", "Brake physics" }, PanelTexts());

		// Binding port 0 gets a free port from the OS; stopping the listener leaves that port
		// closed, so requests to it get no server.
		TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		int port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		try {
			Setup.Start(1);
			Environment.SetEnvironmentVariable("WWW_HOSTS", "games.example=127.0.0.1:" + port);
			Host.Run(1);
			Assert.Equal(new[] { "", "", "", "", "" }, PanelTexts());
		} finally {
			// Restoring the mapping to the test server keeps later tests from hitting the closed
			// port.
			Environment.SetEnvironmentVariable("WWW_HOSTS", "games.example=" + Setup.Server.Address);
		}
	}

	static string[] PanelTexts() {
		ComingSoonPanel panel = GameObject.Find("ComingSoonPanel").GetComponent<ComingSoonPanel>();
		return new[] { panel.gameName.text, panel.version.text, panel.feature.text, panel.releasingDate.text, panel.workingOn.text };
	}

	// Exception report: the first report toasts and mails the escaped trace; later ones are silent.
	[Fact]
	public void ExceptionReportedOnce() {
		Setup.Start(1);
		// The trace holds spaces, '+', parentheses and ':' so the body check covers each escape.
		string trace = "at Train.Run() in a+b.cs:line 5";
		string output = Harness.Capture(() => FeatureManager.handleException(trace));
		Assert.Contains("Toast: An exception has been encountered", output);
		string url = Host.LastURL;
		Assert.DoesNotContain("+", url);
		Assert.Contains("at%20Train.Run%28%29%20in%20a%2Bb.cs%3Aline%205", url.Substring(url.IndexOf("&body=")));
		// Clearing LastURL lets the later null check show that the second report sent nothing.
		Host.LastURL = null;
		output = Harness.Capture(() => FeatureManager.handleException("second"));
		Assert.Null(Host.LastURL);
		Assert.DoesNotContain("Toast:", output);
	}

	// Messages: title and text reach the Android message box.
	[Fact]
	public void ShowMessageUsesAndroidMessage() {
		Setup.Start(1);
		string output = Harness.Capture(() => FeatureManager.showMessage("No route", "Pick another station"));
		Assert.Contains("Message: No route - Pick another station", output);
	}
}
