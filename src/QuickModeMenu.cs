/*
 * Sets up the top and bottom bars, the weather buttons and the loading panel's Randomize and Start
 * buttons, then rolls a first random trip. Each roll writes its stations, time and weather
 * straight into Game.gameData, but keeps the tier in a field. StartBtn then commits that tier to
 * the game data and to Menu.level before the loading screen draws.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Quick mode: a random trip of the tier shown on its loading panel, whose weather buttons change
/// the weather and whose Start button loads the level.
/// </summary>
public class QuickModeMenu : MonoBehaviour {
	public GameObject[] weather_btns;
	public LoadingScreen loadingScreen;
	TopBar topBar;
	BottomBar bottomBar;
	int tier;

	public void DrawScreen() {
		topBar = MenuITS.uiManager.topBar.GetComponent<TopBar>();
		topBar.gameObject.SetActive(true);
		topBar.back.SetActive(true);
		// Listeners are cleared before they are added, so redrawing the screen never stacks
		// duplicate handlers.
		topBar.back.GetComponent<Button>().onClick.RemoveAllListeners();
		topBar.back.GetComponent<Button>().onClick.AddListener(() => { BackButton(); });
		bottomBar = MenuITS.uiManager.bottomBar.GetComponent<BottomBar>();
		bottomBar.gameObject.SetActive(true);
		bottomBar.select.SetActive(false);
		bottomBar.bottomBarText.text = "QUICK MODE";

		for (int i = 0; i < weather_btns.Length; i++) {
			// Each lambda needs its own copy of the index, because capturing i would hand every
			// button weather_btns.Length.
			int lv = i;
			weather_btns[i].GetComponent<Button>().onClick.RemoveAllListeners();
			weather_btns[i].GetComponent<Button>().onClick.AddListener(() => { WeatherBtn(lv); });
		}
		loadingScreen.randomize.SetActive(true);
		loadingScreen.start.SetActive(true);
		loadingScreen.randomize.GetComponent<Button>().onClick.RemoveAllListeners();
		loadingScreen.randomize.GetComponent<Button>().onClick.AddListener(() => { RandomizeBtn(); });
		loadingScreen.start.GetComponent<Button>().onClick.RemoveAllListeners();
		loadingScreen.start.GetComponent<Button>().onClick.AddListener(() => { StartBtn(); });
		gameObject.SetActive(true);
		RandomizeBtn();
	}

	/// <summary>
	/// Draws two different stations of the tier, the stations between them in order, a time and a
	/// weather.
	/// </summary>
	public void RandomizeBtn() {
		// The integer Random.Range excludes its upper bound, so the tier runs from 1 to
		// no_of_tiers.
		tier = Random.Range(1, MenuITS.tierData.no_of_tiers + 1);
		// The station count is always read from the first row, whatever tier was drawn.
		int count = MenuITS.tierData.cities[0].Length;
		int from = Random.Range(0, count);
		// Drawing from count - 1 values and stepping over from makes to differ from from; with
		// count 4 and from 2, a draw of 2 becomes 3.
		int to = Random.Range(0, count - 1);
		if (to >= from)
			to++;
		int step = to > from ? 1 : -1;
		Game.gameData.stations = new int[Mathf.Abs(to - from) + 1];
		for (int i = 0; i < Game.gameData.stations.Length; i++)
			Game.gameData.stations[i] = from + i * step + 1;
		Game.gameData.number_of_stations = Game.gameData.stations.Length;
		// The start and end are stored as row indices, while stations holds ids.
		Game.gameData.starting_station = from;
		Game.gameData.ending_station = to;
		// The time is one of 0 to 4.
		Game.gameData.time = Random.Range(0, 5);
		Game.gameData.weather = Random.Range(0, weather_btns.Length);
		loadingScreen.SetValues();
	}

	public void WeatherBtn(int weather) {
		Game.gameData.weather = weather;
		loadingScreen.SetValues();
	}

	public void StartBtn() {
		Game.gameData.tier = tier;
		Menu.level = tier;
		topBar.gameObject.SetActive(false);
		bottomBar.gameObject.SetActive(false);
		loadingScreen.DrawScreen();
	}

	public void BackButton() {
		topBar.back.GetComponent<Button>().onClick.RemoveAllListeners();
		topBar.gameObject.SetActive(false);
		bottomBar.gameObject.SetActive(false);
		gameObject.SetActive(false);
		// Back returns to the compartment selection menu, not to the main menu.
		MenuITS.uiManager.DrawMenu(MenuType.CompartmentSelectionMenu);
	}
}
