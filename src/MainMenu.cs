/*
 * Shows the main menu screen, and pressing Play hides it and asks the UI manager for the engine
 * selection menu.
 */
using UnityEngine;
using UnityEngine.UI;

public class MainMenu : MonoBehaviour {
	public Button play;

	public void DrawScreen() {
		gameObject.SetActive(true);
		// Clearing first leaves exactly one listener, however often the screen is redrawn.
		play.onClick.RemoveAllListeners();
		play.onClick.AddListener(() => { PlayBtn(); });
	}

	public void PlayBtn() {
		gameObject.SetActive(false);
		MenuITS.uiManager.DrawMenu(MenuType.EngineSelectionMenu);
	}
}
