using UnityEngine;

/// <summary>
/// The on-screen trigger of an awarded power-up; it leaves the screen when the player is caught.
/// </summary>
public class PowerUpTrigger : MonoBehaviour, LevelEventListener {
	public void OnFirstStrike() {
	}

	public void OnCaught() {
		gameObject.SetActive(false);
	}
}
