/*
 * Shows a timed label in scaled GUI space and, when its time runs out, hands over to the next help
 * text in its chain.
 */
using UnityEngine;

public class HelpText : MonoBehaviour {
	public string helpText;
	public Rect position;
	public GUIStyle style;
	public float helpTimeOut = 5f;
	public bool showText = true;
	public HelpText nextHelp;
	
	private GUIScaler guiScaler;
	
	public void Start() {
		guiScaler = new GUIScaler();
		if (showText) {
			Invoke("TurnOffText", helpTimeOut);
		}
	}
	
	void OnGUI(){
		if(!showText) return;
		guiScaler.OnGUIStart();
		GUI.Label(position, helpText, style);
		guiScaler.OnGUIEnd();
	}
	
	void TurnOffText(){
		showText = false;
		if (nextHelp != null) {
			nextHelp.showText=true;
			// Calling Start on the next help restarts its timeout, so the chain advances one step
			// per timeout.
			nextHelp.Start();
		}
		enabled = false;
	}
	
	void Update(){
		
	}
}
