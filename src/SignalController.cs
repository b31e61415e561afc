using UnityEngine;

public class SignalController : MonoBehaviour {
	public delegate void SignalStateChanged(SignalState _state);
	public event SignalStateChanged signalStateChangedEvent;
	public SignalState state = SignalState.Red;

	public void changeSignalState(SignalState _state) {
		if (state == _state)
			return;
		state = _state;
		if (signalStateChangedEvent != null)
			signalStateChangedEvent(state);
	}

	/// <summary>
	/// who names the train that changed the aspect, for the log.
	/// </summary>
	public void changeSignalState(SignalState _state, string who) {
		changeSignalState(_state);
	}
}
