/*
 * Holds the top bar's back button, which QuickModeMenu shows and rewires.
 */
using UnityEngine;

public class TopBar : MonoBehaviour {
	public GameObject back;
}
