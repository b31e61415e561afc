/*
 * Mirrors a signal's state in its look: Start subscribes to the SignalController event, and
 * changeSignal swaps the SignalRed material for Game.inputController.signal_mat indexed by the
 * state, only when the state changes.
 */
using UnityEngine;

public class ChangingSignal : MonoBehaviour {

	public GameObject signalitem;
	SignalState current_state;
	// Use this for initialization
	void Start () {
		signalitem.GetComponent<SignalController> ().signalStateChangedEvent += changeSignal;
	}
	
	// Update is called once per frame
	void Update () {
	}

	public void changeSignal(SignalState _state)
	{
		if (_state != current_state) {
			current_state = _state;
			transform.FindChild ("SignalRed").GetComponent<Renderer>().materials = new Material[] { Game.inputController.signal_mat [(int)_state]};
		}
	}
}
