using UnityEngine;

/// <summary>
/// This class is meant to propagate the Caught events
/// to the GameObject set into the Field
/// </summary>
/// <remarks>This is implemented as a separate class 
/// as interfaces cannot be accessed in the inspector.
/// 
/// Any cleaner alternatives welcome points noted! 
/// </remarks>
public class CaughtEventPropagator : MonoBehaviour {

	public GameObject gameObjectToPropagateTo;

	public void Caught() {

		// Inactive targets are skipped; SendMessage calls Caught on every component of the target.
		if (gameObjectToPropagateTo.activeInHierarchy) {
			gameObjectToPropagateTo.SendMessage ("Caught");
		}
	}
}
