/*
 * Tests of the train-selection and quick-mode menus, driven through their buttons. Each test
 * restarts with Setup.Start and one frame. A click invokes a Button's onClick listeners and runs a
 * frame. Results are read from Text labels, Image sprites, PlayerPrefs and Game.gameData. The
 * helpers find objects by name with GameObject.Find, so a missing object fails the test with a
 * null reference.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests {
	static GameObject F(string name) { return GameObject.Find(name); }
	static string T(string name) { return F(name).GetComponent<Text>().text; }
	/// <summary>
	/// The bottom bar's select button, whose label switches between Select and Download.
	/// </summary>
	static GameObject Sel { get { return MenuITS.uiManager.bottomBar.GetComponent<BottomBar>().select; } }
	static string Label { get { return Sel.transform.FindChild("label").GetComponent<Text>().text; } }
	static string Pic(string name) { return F(name).GetComponent<Image>().sprite.name; }

	static void Click(string name) {
		// Calls the listeners directly rather than simulating a touch, then runs a frame so the
		// menu's changes take effect.
		F(name).GetComponent<Button>().onClick.Invoke();
		Host.Frame();
	}

	/// <summary>
	/// Restarts with seed 1, runs the first frame, then clicks each named button in order.
	/// </summary>
	static void Open(params string[] clicks) {
		Setup.Start(1);
		Host.Frame();
		foreach (string name in clicks)
			Click(name);
	}

	[Fact] // engine selection: stats, locked, download, select, back and Escape
	public void EngineSelectionChoosesEngine() {
		Open("play");
		Assert.Equal(new[] { "110 km/h", "5000 hp", "Passenger", "Northern Rail", "Red Arrow" },
			new[] { T("speedValue"), T("powerValue"), T("serviceValue"), T("operatorValue"), T("engineName") });
		Assert.Equal("Select", Label);
		// The back button returns to the main menu.
		Click("back");
		Assert.NotNull(F("MainMenu"));
		Assert.Null(F("EngineSelectionMenu"));
		Click("play");
		// So does Escape, given two frames.
		Host.PressKey(KeyCode.Escape);
		Host.Frame();
		Host.Frame();
		Assert.NotNull(F("MainMenu"));
		Assert.Null(F("EngineSelectionMenu"));
		Click("play");
		// Choosing engine 2 shows its name and saves it to gamedata_engine at once, and hides the
		// select button.
		Click("engine2");
		Assert.Equal("Iron Ox", T("engineName"));
		Assert.Equal(2, PlayerPrefs.GetInt("gamedata_engine"));
		Assert.False(Sel.activeSelf);
		// Engine 1 is not downloaded yet. The first select downloads it, and the second chooses
		// it: it sets engine_id 1 and maxspeed 130, then opens coach selection.
		Click("engine1");
		Assert.Equal("130 km/h", T("speedValue"));
		Assert.Equal("Download", Label);
		Click("select");
		Assert.Equal("Select", Label);
		Assert.NotNull(F("EngineSelectionMenu"));
		Click("select");
		Assert.Equal(1, Game.gameData.engine_id);
		Assert.Equal(130f, PlayerTrainManager.maxspeed);
		Assert.Null(F("EngineSelectionMenu"));
		Assert.NotNull(F("CompartmentSelectionMenu"));
	}

	[Fact] // coach selection: coach, car count, back to engines, select into quick mode
	public void CoachSelectionChoosesCoachAndCars() {
		Open("play", "select");
		Assert.NotNull(F("coach1"));
		Assert.Null(F("coach2"));
		// The stepper starts at 2. Up, up, down gives 3, which is saved to gamedata_noc straight
		// away.
		Assert.Equal("2", T("no_of_cars"));
		Click("cars_up");
		Click("cars_up");
		Click("cars_down");
		Assert.Equal("3", T("no_of_cars"));
		Assert.Equal(3, PlayerPrefs.GetInt("gamedata_noc"));
		Click("coach1");
		Assert.Equal("Goods Wagon", T("coachName"));
		// Going back to the engines and selecting again returns to coach selection with the
		// stepper still showing 3.
		Click("back");
		Assert.Null(F("CompartmentSelectionMenu"));
		Assert.NotNull(F("EngineSelectionMenu"));
		Click("select");
		Assert.Equal("3", T("no_of_cars"));
		Click("select");
		Assert.Equal(1, Game.gameData.compartment_id);
		Assert.Equal(2, Game.gameData.number_of_cars);
		Assert.Null(F("CompartmentSelectionMenu"));
		Assert.NotNull(F("QuickModeMenu"));
	}

	[Fact] // quick mode: the drawn trip shown, weather change, Start loads the level behind the loading view
	public void QuickModeShowsTripAndStartsLevel() {
		// Two selects from the main menu lead to quick mode.
		Open("play", "select", "select");
		GameData d = Game.gameData;
		string[] cities = MenuITS.tierData.cities[0];
		string[] times = { "09:00", "12:00", "15:00", "18:00", "21:00" };
		// Twelve randomized draws. Each has different 0-based start and end stations, and stations
		// holds the 1-based run between them in either direction: start 3 and end 1 give {4, 3,
		// 2}. The labels show both cities, the stop count and one of five times.
		for (int k = 0; k < 12; k++) {
			int s = d.starting_station, e = d.ending_station;
			Assert.NotEqual(s, e);
			Assert.Equal(Math.Abs(e - s) + 1, d.stations.Length);
			for (int i = 0; i < d.stations.Length; i++)
				Assert.Equal(s + i * Math.Sign(e - s) + 1, d.stations[i]);
			Assert.Equal(new[] { cities[s], cities[e], "" + d.stations.Length, times[d.time] },
				new[] { T("fromStation"), T("toStation"), T("numberOfStops"), T("time") });
			Assert.Equal("EngineModel0Image", Pic("TrainImage"));
			Assert.Same(F("weather" + d.weather).GetComponent<Image>().sprite, F("weatherImage").GetComponent<Image>().sprite);
			Click("randomize");
		}
		// Picks the next weather, wrapping 4 round to 0.
		int w = (d.weather + 1) % 5;
		Click("weather" + w);
		Assert.Equal(w, d.weather);
		Assert.Same(F("weather" + w).GetComponent<Image>().sprite, F("weatherImage").GetComponent<Image>().sprite);
		string from = T("fromStation");
		// Start is invoked without a frame, so the muted volume is checked before the level loads.
		// Two frames later, TrackSet1 is loaded, the menu scene is gone, and the loading view is
		// kept under Canvas, still showing the same origin.
		F("start").GetComponent<Button>().onClick.Invoke();
		Assert.Equal(0f, AudioListener.volume);
		Host.Frame();
		Host.Frame();
		Assert.Equal("TrackSet1", Application.loadedLevelName);
		Assert.NotNull(F("TrackSet"));
		Assert.Null(F("MenuITS"));
		GameObject view = Game.loadingScreenMenu;
		Assert.True(view);
		Assert.Same(F("Canvas").transform, view.transform.parent);
		Assert.Equal(from, T("fromStation"));
		Assert.Null(F("start"));
		Assert.Null(F("randomize"));
	}

	[Theory] // the car stepper: a saved count clamped, up stops at max_cars from advanced0, down stops at 2
	[InlineData(0, 7)]
	[InlineData(1, 8)]
	[InlineData(2, 9)]
	[InlineData(5, 9)]
	public void CarStepperClamps(int advanced, int max) {
		Setup.Start(1);
		PlayerPrefs.SetInt("advanced0", advanced);
		// A saved count of 20 clamps to the maximum for advanced0: 0, 1 and 2 give 7, 8 and 9, and
		// 5 also gives 9. Up does not go past it.
		PlayerPrefs.SetInt("gamedata_noc", 20);
		Host.Frame();
		Click("play");
		Click("select");
		Assert.Equal("" + max, T("no_of_cars"));
		Click("cars_up");
		Assert.Equal("" + max, T("no_of_cars"));
		// Max clicks down from max are more than enough to reach the floor of 2, which is also
		// saved.
		for (int i = 0; i < max; i++)
			Click("cars_down");
		Assert.Equal("2", T("no_of_cars"));
		Assert.Equal(2, PlayerPrefs.GetInt("gamedata_noc"));
	}

	[Theory] // a saved choice past the screen's models falls back to the first; Next and Previous stay within the screens
	[InlineData("engine", "engineName", "Red Arrow")]
	[InlineData("coach", "coachName", "Sleeper Coach")]
	public void SavedChoiceAndScreenStepsStayOnTheModels(string kind, string label, string first) {
		Setup.Start(1);
		// Saved index 4 falls back to the first model. Next then Previous returns to it.
		PlayerPrefs.SetInt("gamedata_" + kind, 4);
		Host.Frame();
		Click("play");
		if (kind == "coach")
			Click("select");
		Assert.Equal(first, T(label));
		Click(kind + "Next");
		Click(kind + "Previous");
		Assert.Equal(first, T(label));
		Assert.NotNull(F(kind + "1"));
	}

	[Theory] // a model not downloaded: Download (select or preview button) first, shown only once downloaded
	[InlineData("engine", "enginePreviewButton")]
	[InlineData("coach", "select")]
	public void DownloadBeforeSelect(string kind, string download) {
		Open("play");
		if (kind == "coach") {
			// Coach 1 is marked not downloaded before coach selection opens.
			MenuITS.trainmanagerTemp.CompartmentList[1].GetComponent<TrainData>().isDownloaded = false;
			Click("select");
		}
		Click(kind + "1");
		// Model 1 shows Download and a preview. The download button switches the label to Select,
		// removes the preview and places the model at its position.
		Assert.Equal("Download", Label);
		Assert.NotNull(F(kind + "Preview"));
		Click(download);
		Assert.Equal("Select", Label);
		Assert.Null(F(kind + "Preview"));
		string model = kind == "coach" ? "CoachModel1(Clone)" : "EngineModel1(Clone)";
		string at = kind == "coach" ? "compartmentPosition" : "enginePosition";
		Assert.True(F(model).transform.position == F(at).transform.position);
		// Both ids stay 0 until the final select, which brings their sum to 1.
		Assert.Equal(0, Game.gameData.engine_id + Game.gameData.compartment_id);
		Click("select");
		Assert.Equal(1, Game.gameData.engine_id + Game.gameData.compartment_id);
	}
}
