using UnityEngine;

/// <summary>
/// The game scene's HUD handlers and the player's keys.
/// </summary>
public class InputController : MonoBehaviour {
	public CameraControls cameracontrols;
	// Indexed by SignalState.
	public Material[] signal_mat;
	public CheckFrameRate checkframerate;
	public bool headlightcheck;
	public bool cablightcheck;

	/// <summary>
	/// Caches the player's train in the camera controls, then shows the last saved view when it is
	/// enabled, else the cab view.
	/// </summary>
	public void Init() {
		cameracontrols.Init();
		int last = PlayerPrefs.GetInt("lastCameraAngle");
		if (cameracontrols.isCameraEnabled[last])
			cameracontrols.CameraScripts(last);
		else
			cameracontrols.CameraScripts(0);
	}

	public void HeadLightBtnFunc() {
		headlightcheck = !headlightcheck;
		CameraControls.headLight.SetActive(headlightcheck);
		CameraControls.ultralightBeam.SetActive(headlightcheck);
	}

	public void CabinlLightBtnFunc() {
		cablightcheck = !cablightcheck;
		CameraControls.cabinLight.SetActive(cablightcheck);
	}

	/// <summary>
	/// Up and Down arrows raise and lower the player's throttle by a tenth.
	/// </summary>
	public void MyUpdate() {
		if (!Game.playerTrainManager)
			return;
		if (Input.GetKeyDown(KeyCode.UpArrow))
			Game.playerTrainManager.throttle = Mathf.Min(1f, Game.playerTrainManager.throttle + 0.1f);
		if (Input.GetKeyDown(KeyCode.DownArrow))
			Game.playerTrainManager.throttle = Mathf.Max(0f, Game.playerTrainManager.throttle - 0.1f);
	}
}
