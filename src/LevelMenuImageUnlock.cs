/*
 * Each time this menu is enabled, every listed level is checked in the data store. Its image node
 * is shown when the level is flagged unlocked and has no stored high score yet.
 */
using UnityEngine;
using System.Collections.Generic;
using AssemblyCSharp;

public class LevelMenuImageUnlock : MonoBehaviour {
	public List<LevelImage> levelImages;
	private IDataStore dataStore;
	// Use this for initialization
	void OnEnable () {
		dataStore = EncryptedDataStore.Instance ();
		foreach (LevelImage levelImage in levelImages) {
			int levelHighScore = 0;
			int levelUnlocked = 0;
			levelHighScore = dataStore.GetPlayerOption (string.Format(Constants.LEVEL_HIGHSCORE, levelImage.levelName), levelHighScore);
			levelUnlocked = dataStore.GetPlayerOption (levelImage.levelName, levelUnlocked);
			// Nodes that don't match are left in whatever state they already have.
			if (levelUnlocked == 1 && levelHighScore == 0) {
				// Unlocked but not played yet.
				levelImage.levelImageNode.SetActive(true);
			}
		}
	}

	void Update () {
	}
}

/// <summary>
/// Serializable so the Inspector can fill levelImages.
/// </summary>
[System.Serializable]
public class LevelImage {
	public GameObject levelImageNode;
	public string levelName;
}
