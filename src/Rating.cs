using UnityEngine;

/// <summary>
/// The rating panel shown at game over. It also counts the rounds played.
/// </summary>
public class Rating : MonoBehaviour {
	/// <summary>
	/// The Executive Edition clears this, so it shows no interstitial.
	/// </summary>
	public AdMobManager admob;

	public void OnCaught() {
		IDataStore dataStore = EncryptedDataStore.Instance();
		int rounds = 0;
		rounds = dataStore.GetPlayerOption(PlayerData.Rounds.ToString(), rounds);
		dataStore.SetPlayerOption(PlayerData.Rounds.ToString(), rounds + 1);

		if (admob != null) {
			admob.RequestInterstitial();
		}
	}
}
