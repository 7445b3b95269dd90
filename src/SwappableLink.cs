/*
 * Swaps a link's url while enabled, restoring the saved previous url on disable.
 */
using UnityEngine;

public class SwappableLink : MonoBehaviour {
	public ClickableLink clickableLink;
	public string urlToSwap;

	private string oldUrl;
	void OnEnable() {
		oldUrl = clickableLink.url;
		clickableLink.url = urlToSwap;
	}
	void OnDisable() {
		clickableLink.url = oldUrl;
	}
}
