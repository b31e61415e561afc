using UnityEngine;

/// <summary>
/// The menu scene's start: hands its tier data, train list and UI manager to the menus, keeps the
/// game's data through the level load and draws the main menu.
/// </summary>
public class MenuITS : MonoBehaviour {
	public static TierData tierData;
	public static MenuTrainManager trainmanagerTemp;
	public static UIManager uiManager;

	void Start () {
		tierData = GetComponent<TierData>();
		trainmanagerTemp = GetComponent<MenuTrainManager>();
		uiManager = GetComponent<UIManager>();
		if (!Game.gameData) {
			GameObject data = new GameObject("GameData");
			Game.gameData = data.AddComponent<GameData>();
			DontDestroyOnLoad(data);
		}
		// First-run values of preferences that the game reads and nothing else writes.
		if (!PlayerPrefs.HasKey("sound1"))
			PlayerPrefs.SetFloat("sound1", 1);
		for (int i = 0; i < 9; i++) {
			if (!PlayerPrefs.HasKey("camera" + i))
				PlayerPrefs.SetInt("camera" + i, 1);
		}
		uiManager.DrawMenu(MenuType.mainMenu);
	}
}
