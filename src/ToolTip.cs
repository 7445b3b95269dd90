/*
 * Shows a tooltip for toolTipTimeout seconds, then hides it and activates the next one, so linked
 * tooltips play in sequence.
 */
using UnityEngine;

public class ToolTip : MonoBehaviour {
	public ToolTip nextToolTip;

	public bool activeOnStart;
	public float toolTipTimeout = 5.0f;
	// Use this for initialization
	void Start () {
		if(activeOnStart)
			Activate();
	}
	
	public void Activate() {
		this.gameObject.SetActive(true);
		Invoke("Deactivate", toolTipTimeout);
	}

	public void Deactivate() {
		this.gameObject.SetActive(false);
		if(nextToolTip)
			nextToolTip.Activate();
	}
}
