/*
 * Builds the menu scene from blank objects. MenuITS carries the train lists, the UIManager, the
 * FeatureManager and the tier data, while each screen, both bars and the coming-soon panel are
 * objects of their own. Build makes the model prefabs first, then the bars and screens that
 * UIManager refers to, and adds MenuITS last. Every screen and both bars start inactive, so
 * GameObject.Find, and with it the click command, reaches their buttons only once something
 * activates them.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using static Build;

/// <summary>
/// The menu scene: the main menu, engine and coach selection, quick mode with its loading panel,
/// the bars, the menu's train models and the "coming soon" panel.
/// </summary>
public static class MenuScene {
	public static void Build() {
		// Each model's id equals its index in this array. EngineModel2 is the one locked engine
		// and EngineModel1 the one not downloaded. The speed is given twice: as the number
		// maxspeed and as the text shown.
		GameObject[] engines = {
			Model("EngineModel0", 0, false, true, 110, "110 km/h", "5000 hp", "Passenger", "Northern Rail", "Red Arrow"),
			Model("EngineModel1", 1, false, false, 130, "130 km/h", "6000 hp", "Express", "Western Rail", "Blue Comet"),
			Model("EngineModel2", 2, true, true, 100, "100 km/h", "4000 hp", "Goods", "Central Rail", "Iron Ox") };
		// Coaches carry only a name; their speed, power, service and operator texts stay empty.
		GameObject[] coaches = {
			Model("CoachModel0", 0, false, true, 0, "", "", "", "", "Sleeper Coach"),
			Model("CoachModel1", 1, false, true, 0, "", "", "", "", "Goods Wagon") };

		GameObject menu = Obj("MenuITS");
		menu.AddComponent<TierData>();
		MenuTrainManager trains = menu.AddComponent<MenuTrainManager>();
		trains.EngineList = engines;
		trains.CompartmentList = coaches;
		UIManager ui = menu.AddComponent<UIManager>();
		menu.AddComponent<FeatureManager>();
		Obj("MenuObjects").AddComponent<Menu>();

		GameObject top = Obj("TopBar");
		top.AddComponent<TopBar>().back = Btn("back", top).gameObject;
		top.SetActive(false);
		GameObject bottom = Obj("BottomBar");
		BottomBar bottomBar = bottom.AddComponent<BottomBar>();
		bottomBar.select = Btn("select", bottom).gameObject;
		// The select button's caption is its child named label.
		Label("label", bottomBar.select);
		bottomBar.bottomBarText = Label("bottomBarText", bottom);
		bottom.SetActive(false);
		ui.topBar = top;
		ui.bottomBar = bottom;
		// The order matches MenuType: main menu 0, engine selection 1, coach selection 2 and quick
		// mode 3, the index that LoadingScreen reads.
		ui.MenuList = new[] { MainScreen(), EngineScreen(), CoachScreen(), QuickScreen() };

		GameObject comingSoon = Obj("ComingSoonPanel");
		// ComingSoonPanel subscribes in Start to the ComingSoonFeature on its own object, so both
		// components must sit on comingSoon.
		comingSoon.AddComponent<ComingSoonFeature>().game_id = 1;
		ComingSoonPanel panel = comingSoon.AddComponent<ComingSoonPanel>();
		panel.gameName = Label("gameName", comingSoon);
		panel.version = Label("version", comingSoon);
		panel.feature = Label("feature", comingSoon);
		panel.releasingDate = Label("releasingDate", comingSoon);
		panel.workingOn = Label("workingOn", comingSoon);

		// Added only after every screen exists and UIManager's bars and MenuList are set.
		menu.AddComponent<MenuITS>();
	}

	/// <summary>
	/// Makes a prefab whose TrainData holds the given values and a blank sprite named after the
	/// model plus Image.
	/// </summary>
	static GameObject Model(string name, int id, bool locked, bool downloaded, float maxspeed, string speed, string power, string service, string owner, string title) {
		GameObject model = Obj(name);
		TrainData data = model.AddComponent<TrainData>();
		data.TrainImage = Picture(name + "Image");
		data.id = id;
		data.isLocked = locked;
		data.isDownloaded = downloaded;
		data.maxspeed = maxspeed;
		data.speedValue = speed;
		data.powerValue = power;
		data.serviceValue = service;
		data.operatorValue = owner;
		data.nameValue = title;
		return Prefab(model);
	}

	static GameObject MainScreen() {
		GameObject screen = Obj("MainMenu");
		screen.AddComponent<MainMenu>().play = Btn("play", screen);
		screen.SetActive(false);
		return screen;
	}

	/// <summary>
	/// Makes count buttons named name0, name1 and so on. Each has the Image that Btn adds, plus a
	/// child named image that holds a second Image.
	/// </summary>
	static Button[] Choices(string name, int count, GameObject screen) {
		Button[] buttons = new Button[count];
		for (int i = 0; i < count; i++) {
			buttons[i] = Btn(name + i, screen);
			Obj("image", buttons[i].gameObject).AddComponent<Image>();
		}
		return buttons;
	}

	/// <summary>
	/// Adds a button whose click runs action. The click command invokes onClick, so clicking
	/// engineNext runs NextBtn once its screen is active.
	/// </summary>
	static void Wire(string name, GameObject screen, UnityAction action) {
		Btn(name, screen).onClick.AddListener(action);
	}

	static GameObject EngineScreen() {
		GameObject screen = Obj("EngineSelectionMenu");
		EngineSelectionMenu menu = screen.AddComponent<EngineSelectionMenu>();
		// The preview spot sits 10 along local z from the screen; the engines list starts empty.
		menu.enginePosition = Obj("enginePosition", screen, 0, 0, 10).transform;
		menu.engines = new List<GameObject>();
		menu.preview = Obj("enginePreview", screen);
		menu.previewButton = Btn("enginePreviewButton", screen).gameObject;
		menu.speedValue = Label("speedValue", screen);
		menu.powerValue = Label("powerValue", screen);
		menu.serviceValue = Label("serviceValue", screen);
		menu.operatorValue = Label("operatorValue", screen);
		menu.nameValue = Label("engineName", screen);
		// One choice button for each of the three engine models.
		menu.btns = Choices("engine", 3, screen);
		Wire("engineNext", screen, menu.NextBtn);
		Wire("enginePrevious", screen, menu.PreviousBtn);
		Wire("enginePurchase", screen, menu.PurchaseBtn);
		screen.SetActive(false);
		return screen;
	}

	static GameObject CoachScreen() {
		GameObject screen = Obj("CompartmentSelectionMenu");
		CompartmentSelectionMenu menu = screen.AddComponent<CompartmentSelectionMenu>();
		menu.compartmentPosition = Obj("compartmentPosition", screen, 0, 0, 10).transform;
		menu.compartments = new List<GameObject>();
		menu.preview = Obj("coachPreview", screen);
		menu.previewButton = Btn("coachPreviewButton", screen).gameObject;
		menu.no_of_cars = Label("no_of_cars", screen);
		menu.cars_up = Btn("cars_up", screen).gameObject;
		menu.cars_down = Btn("cars_down", screen).gameObject;
		menu.nameValue = Label("coachName", screen);
		menu.scrollbar = Obj("scrollbar", screen).AddComponent<Scrollbar>();
		menu.btns = Choices("coach", 5, screen);
		Wire("coachNext", screen, menu.NextBtn);
		Wire("coachPrevious", screen, menu.PreviousBtn);
		Wire("coachPurchase", screen, menu.PurchaseBtn);
		screen.SetActive(false);
		return screen;
	}

	static GameObject QuickScreen() {
		GameObject screen = Obj("QuickModeMenu");
		QuickModeMenu menu = screen.AddComponent<QuickModeMenu>();
		menu.weather_btns = new GameObject[5];
		string[] weathers = { "Clear", "Cloudy", "Fog", "Rain", "Storm" };
		for (int i = 0; i < 5; i++) {
			menu.weather_btns[i] = Btn("weather" + i, screen).gameObject;
			// Btn already gave each button an Image. Its sprite is a blank one named after the
			// weather: index 0 is Clear and index 4 is Storm.
			menu.weather_btns[i].GetComponent<Image>().sprite = Picture(weathers[i]);
		}
		// The loading panel is a child of the quick-mode screen, so it stays inactive in the
		// hierarchy until that screen is shown.
		GameObject panel = Obj("LoadingScreen", screen);
		LoadingScreen loading = panel.AddComponent<LoadingScreen>();
		loading.fromStation = Label("fromStation", panel);
		loading.toStation = Label("toStation", panel);
		loading.TrainImage = Obj("TrainImage", panel).AddComponent<Image>();
		loading.numberofStops = Label("numberOfStops", panel);
		loading.weatherImage = Obj("weatherImage", panel).AddComponent<Image>();
		loading.time = Label("time", panel);
		loading.message = Label("message", panel, "Loading...");
		loading.loadingText = Obj("loadingText", panel);
		loading.randomize = Btn("randomize", panel).gameObject;
		loading.start = Btn("start", panel).gameObject;
		menu.loadingScreen = loading;
		screen.SetActive(false);
		return screen;
	}
}
