/*
 * Activates the screen that belongs to a MenuType and, for the four types it knows, calls that
 * screen's DrawScreen.
 */
using UnityEngine;

/// <summary>
/// The menu's bars and screens, MenuList indexed by MenuType.
/// </summary>
public class UIManager : MonoBehaviour {
	public GameObject topBar;
	public GameObject bottomBar;
	public GameObject[] MenuList;

	public void DrawMenu(MenuType type) {
		// The enum's integer value indexes MenuList, so the array's order must follow MenuType.
		GameObject screen = MenuList[(int)type];
		screen.SetActive(true);
		// Any type without a case below is only activated and is never drawn.
		switch (type) {
			case MenuType.mainMenu:
				screen.GetComponent<MainMenu>().DrawScreen();
				break;
			case MenuType.EngineSelectionMenu:
				screen.GetComponent<EngineSelectionMenu>().DrawScreen();
				break;
			case MenuType.CompartmentSelectionMenu:
				screen.GetComponent<CompartmentSelectionMenu>().DrawScreen();
				break;
			case MenuType.quickmode:
				screen.GetComponent<QuickModeMenu>().DrawScreen();
				break;
		}
	}
}
