/*
 * Sets up, on Start, the ad-result callback that grants the radar: a finished ad stores an expiry
 * date for it, turns the radar on in the GUI and clears the unlock flag, while any other result
 * keeps the radar locked. Either way the popup opens with a matching message.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using AssemblyCSharp;

public class AcquirableRadar : AcquirableAsset {

	public bool enableUnlockRadar = true;

	public GUIManager guiManager;

	public GameObject popupPanel;

	public Text popupText;

	IDataStore dataStore;

	// Use this for initialization
	void Start () {

		dataStore = EncryptedDataStore.Instance();

		actionCallback = delegate(UnityEngine.Advertisements.ShowResult r) {
			Debug.Log ("VideoAd Callback " + r);
			
			string radarAcquiredText = string.Empty;
			
			radarAcquiredText = "You need to watch the Ad until completion to get the Radar.";
			
			if (r == UnityEngine.Advertisements.ShowResult.Finished) {
					// The expiry is saved as DateTime text a set number of days from now.
					dataStore.SetPlayerOption (PlayerData.BaldyRadar.ToString(), DateTime.Now.AddDays (Constants.RADAR_AFTER_AD_EXPIRY_DAYS).ToString());
					guiManager.SetBaldyRadar ();
					
					enableUnlockRadar = false;

					radarAcquiredText = "Radar Aquired";
			}	
			popupPanel.SetActive (true);
			popupText.text = radarAcquiredText;
		};

	}

}
