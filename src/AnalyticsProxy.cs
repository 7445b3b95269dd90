/*
 * Logs a design event named after the loaded level on Start, adds a prefixed one in the executive
 * edition, and forwards single named events.
 */
using UnityEngine;

public class AnalyticsProxy : MonoBehaviour {

	public enum AnalyticsEvent {
		ThousandSlapFinalAttackUsed
	}

	// Use this for initialization
	void Start () {

		GA.API.Design.NewEvent (Application.loadedLevelName, 1f);

		if (ExecutiveEdition.isExecutiveEdition) {
			GA.API.Design.NewEvent ("ExecutiveEdition_" + Application.loadedLevelName, 1f);
		}
	}

	public void SaveSingleEvent(string eventName) {
		GA.API.Design.NewEvent (eventName, 1f);
	}
}
