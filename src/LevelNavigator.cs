/*
 * Decides whether a level button is usable and labels it. Start reads a stored high score and this
 * level's unlock flag once, and each frame Update enables the button when the score meets
 * minimumRequiredScore or the flag is 1, then shows the name or the requirement.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using AssemblyCSharp;
		
public class LevelNavigator : MonoBehaviour {
    private const string levelRequirement = "Need Score of {0} or more";
	public int minimumRequiredScore = 0;
	public string levelFileName;
	public string levelName;
	public Text levelTextField;
	private int highScore = 0;
	private Button levelButton;
	private IDataStore dataStore;
	private bool unlockedFromDataStore = false;
	private string levelReqStatement;

	private void Start () {
		levelButton = GetComponent<Button>();
		dataStore = EncryptedDataStore.Instance();
		// The high-score key is built from the currently loaded scene's name, not from
		// levelFileName.
		string key = String.Format(Constants.LEVEL_HIGHSCORE, Application.loadedLevelName);
		highScore = dataStore.GetPlayerOption(key, highScore);
		levelReqStatement = String.Format(levelRequirement, minimumRequiredScore);

		int storedUnlockedLevel = 0;
		storedUnlockedLevel = dataStore.GetPlayerOption(levelFileName, storedUnlockedLevel);
		unlockedFromDataStore = (storedUnlockedLevel == 1);
	}

	public void LoadLevel(){
		Application.LoadLevel(levelFileName);
	}

	private void UpdateText() {
		if(levelButton.enabled) {
			levelTextField.text = levelName;
		}
		else {
			levelTextField.text = levelReqStatement;
		}
	}

	void Update(){
		// Both inputs are cached in Start, so later changes to the store are not seen here.
		levelButton.enabled = (highScore >= minimumRequiredScore) || unlockedFromDataStore;
		UpdateText();
	}
}
