/*
 * Tracks the current level's high score and unlocks other levels once it crosses their thresholds.
 * Start stores this scene as the last level played, reads the level's high score and keeps the
 * unlock text as a format template. OnCaught compares that score with the one stored now, and
 * unlocks and announces each level whose threshold lies between them.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using AssemblyCSharp;

public class LevelManager : MonoBehaviour, LevelEventListener {
	private IDataStore dataStore;
	private int highScore;
	public ToolTip levelUnlockToolTip;
	public Text levelUnlockText;
	private string levelUnlockTemplateText;
	private string levelHighScoreKey;
	public List<LevelNavigator> levels;
	void Start () {
		dataStore = EncryptedDataStore.Instance ();
		dataStore.SetPlayerOption (PlayerData.LastLevelPlayed.ToString(), Application.loadedLevelName);
		levelHighScoreKey = string.Format (Constants.LEVEL_HIGHSCORE, Application.loadedLevelName);
		highScore = dataStore.GetPlayerOption (levelHighScoreKey, highScore);
		// The template's {0} is later filled with each unlocked level's name.
		levelUnlockTemplateText = levelUnlockText.text;
		levelUnlockText.text = string.Empty;
	}
	
	public void OnFirstStrike () {
	}

	public void OnCaught() {
		int highLevelScore = 0;
		highLevelScore = dataStore.GetPlayerOption (levelHighScoreKey, highLevelScore);

		bool anyUnlocked = false;
		foreach (LevelNavigator level in levels) {
			// A threshold counts only if the old score was below it and the new one reaches it;
			// e.g. old 40 and new 120 unlock a level needing 100, but not one needing 30 or 150.
			bool unlockable = (level.minimumRequiredScore > highScore && level.minimumRequiredScore <= highLevelScore);

			int unlocked = 0;
			unlocked = dataStore.GetPlayerOption (level.levelFileName, unlocked);
			// A stored flag of 1 keeps a level from being announced twice.
			if (unlockable && unlocked != 1) {
				string concatLevelName = string.Format(levelUnlockTemplateText, level.levelName);
				bool addedFirstLevelToUnlock = levelUnlockText.text == string.Empty;

				if (!addedFirstLevelToUnlock) {
					levelUnlockText.text += "\n";
				}
				levelUnlockText.text += concatLevelName;
				anyUnlocked = true;
				dataStore.SetPlayerOption (level.levelFileName, 1);
			}
		}
		if (anyUnlocked) {
			levelUnlockToolTip.Activate();
		}

	}

}
