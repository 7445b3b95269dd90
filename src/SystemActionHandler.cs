/*
 * Pauses and resumes play by setting the time scale and enabling or disabling every Clickable in
 * the scene, and quits the application.
 */
using UnityEngine;

public class SystemActionHandler : ScriptableObject {
	
	public void Pause() {
		Time.timeScale = 0;
		ToggleClickables(false);
	}
	
	public void Resume() {
		Time.timeScale = 1;
		ToggleClickables(true);
	}
	
	private void ToggleClickables(bool enable) {
		foreach(Clickable clickable in FindObjectsOfType(typeof(Clickable))) {
			clickable.enabled = enable;
		}
	}
	public void Quit() {
		Application.Quit();
	}
}
