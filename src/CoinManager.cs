/*
 * Keeps the player's coin total. Start loads it from the encrypted store and shows it in both text
 * fields. AddCoin changes it, animates the icon and refreshes both fields. OnCaught saves it
 * through SaveCoins, and negative amounts deduct, as the coin purchase step does.
 */
using UnityEngine;
using UnityEngine.UI;


public class CoinManager : MonoBehaviour, LevelEventListener {
	public Animator coinIconAnimator;

	public Text currentCoinsText;
    public Text currentStoreCoinsText;

	private IDataStore dataStore;
	    
	private int currentCoins;

	public int CurrentCoins {
		get {
			return this.currentCoins;
		} 
	}

	void Start () {
		dataStore = EncryptedDataStore.Instance ();
        currentCoins = dataStore.GetPlayerOption<int>(PlayerData.Coins.ToString(), currentCoins);
        currentCoinsText.text = currentCoins + string.Empty;
        currentStoreCoinsText.text = currentCoins + string.Empty;


	}

	public void AddCoin(int coinValue)
	{
		// The change is held in memory only and is written to the store only when SaveCoins runs.
		currentCoins += coinValue;
		coinIconAnimator.SetTrigger ("Collect");
        currentCoinsText.text = currentCoins + string.Empty;
        currentStoreCoinsText.text = currentCoins + string.Empty;
    }


	public void OnFirstStrike ()
	{

	}

	public void OnCaught ()
	{
		SaveCoins();
	}
    
    public void SaveCoins () {
        dataStore.SetPlayerOption<int>(PlayerData.Coins.ToString(), currentCoins);
    }

	void Update () {

	}

}
