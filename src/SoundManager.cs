using UnityEngine;

public class SoundManager : MonoBehaviour {
	public AudioSource chaseSound;
	public AudioSource highScoreSound;

	public void OnFirstStrike() {
		chaseSound.Play();
	}

	public void OnHighScore() {
		highScoreSound.Play();
	}

	/// <summary>
	/// Silences every sound through the listener, whatever its source.
	/// </summary>
	public void MuteSounds() {
		AudioListener.volume = 0f;
	}

	public void UnmuteSounds() {
		AudioListener.volume = 1f;
	}
}
