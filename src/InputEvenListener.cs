/*
 * Base for components that react to a click by implementing OnClick.
 */
using UnityEngine;

public abstract class InputEvenListener : MonoBehaviour {
	public abstract void OnClick();
}
