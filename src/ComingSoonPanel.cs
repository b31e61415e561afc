using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The "coming soon" panel: shows the record that its ComingSoonFeature reads from the server.
/// </summary>
public class ComingSoonPanel : MonoBehaviour {
	public Text gameName;
	public Text version;
	public Text feature;
	public Text releasingDate;
	public Text workingOn;

	void Start () {
		GetComponent<ComingSoonFeature>().comingSoonDataEvent += showData;
	}

	void showData(ComingSoonData _csd) {
		gameName.text = _csd.name;
		version.text = _csd.version;
		feature.text = _csd.feature;
		releasingDate.text = _csd.releasingDate;
		workingOn.text = _csd.workingOn;
	}
}
