/*
 * At start, when the executive-edition flag is set, swaps the title sprite, shows the edition's
 * radar menu item, hides the other two, and clears the rating's admob field. It then fetches saved
 * state from a remote endpoint, once per install until a fetch succeeds. The JSON reply is merged
 * into local data by keeping the larger of each local and remote value, then written out at once.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;
using AssemblyCSharp;

public class ExecutiveEdition : MonoBehaviour {

	public Rating rating;
	public Image title;
	public Image titleEE;

	public RadarEEMenuItem radarEEMenuItem;

	public RadarMenuItem adRadarMenuItem;
	public RadarMenuItem fbRadarMenuItem;

	public MATScript matScript;

	private IDataStore dataStore;

	private readonly string loadStateUrl = "https://www.game.example/load_state.php?uId={0}";

	public static readonly bool isExecutiveEdition = false;

	// Use this for initialization
	void Start () {
		if (isExecutiveEdition){
			if (rating != null) {
				rating.admob = null;
			}
			
			if (title != null && titleEE != null) {
				title.sprite = titleEE.sprite;
			}

			if (radarEEMenuItem != null){
				radarEEMenuItem.gameObject.SetActive (true);
			}

			if (adRadarMenuItem != null){
				adRadarMenuItem.gameObject.SetActive(false);
			}

			if (fbRadarMenuItem != null){
				fbRadarMenuItem.gameObject.SetActive(false);
			}

			dataStore = EncryptedDataStore.Instance ();
			int checkedRemoteData = 0;
			// CheckedRemoteData is set only after a successful download, so a failed request is
			// retried on a later start.
			checkedRemoteData = dataStore.GetPlayerOption<int> ("CheckedRemoteData", checkedRemoteData);
			if (checkedRemoteData == 0) {
				StartCoroutine (FetchData ());
			}
		}
	}

	IEnumerator FetchData(){
		// The device identifier is sent as the uId query parameter.
		string uId = SystemInfo.deviceUniqueIdentifier;
		
		string url = string.Format (loadStateUrl, uId);
		
		WWW www = new WWW (url);
		
		yield return www;
		
		if (string.IsNullOrEmpty (www.error)) {
			string jsonFeed = www.text;

			PopulateRemoteData(jsonFeed);

			dataStore.SetPlayerOption<int>("CheckedRemoteData", 1);
		}
	}

	void PopulateRemoteData(string json){
		object dict = GA_MiniJSON.JsonDecode (json);

		if (dict != null && dict.GetType () == typeof(Hashtable)) {
			Hashtable hashtable = (Hashtable)dict;

			// Remote high scores are used only when they arrive as a nested object. Each entry's
			// key fills the per-level key format, and its value is parsed as a numeric string.
			if (hashtable.ContainsKey("highScores") && hashtable["highScores"] != null && hashtable["highScores"].GetType() == typeof(Hashtable)){
				Hashtable highScores = (Hashtable)hashtable["highScores"];
				int maxHighScore = 0;
				maxHighScore = dataStore.GetPlayerOption<int>(PlayerData.HighScore.ToString (), maxHighScore);

				foreach (DictionaryEntry entry in highScores){
					Debug.Log (entry);

					string highScoreKey = string.Format(Constants.LEVEL_HIGHSCORE, entry.Key);
					int currentHighScore = 0;
					currentHighScore = dataStore.GetPlayerOption<int>(highScoreKey, currentHighScore);
					int remoteHighscore = entry.Value != null ? int.Parse((string)entry.Value) : 0;

					maxHighScore = Mathf.Max(maxHighScore, remoteHighscore);
					// Each level keeps the larger score: local 120 with remote "150" stores 150,
					// while local 200 with remote "150" keeps 200.
					currentHighScore = Mathf.Max(currentHighScore, remoteHighscore);

					dataStore.SetPlayerOption<int>(highScoreKey, currentHighScore);
				}

				// Overall high score becomes the larger of the local one and the largest remote score.
				dataStore.SetPlayerOption<int>(PlayerData.HighScore.ToString (), maxHighScore);
			}
			if (hashtable.ContainsKey ("coins")) {

				// Coins also keep the larger of the remote and local values, so a download never
				// lowers the balance.
				int coins = int.Parse((string)hashtable["coins"]);
				int currentCoins = 0;
				currentCoins = dataStore.GetPlayerOption<int>(PlayerData.Coins.ToString(), currentCoins);
				coins = Mathf.Max(coins, currentCoins);

				dataStore.SetPlayerOption<int>(PlayerData.Coins.ToString (), coins);
			}

			dataStore.ForceWrite();

		}
	}

	// Update is called once per frame
	void Update () {
	}
}
