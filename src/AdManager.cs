/*
 * Initializes Unity Ads on Awake and shows ads on request: a picture ad in a named zone with a
 * callback that only logs, or a video ad whose result goes to a callback the caller passes in.
 * When no ad is ready, a picture request does nothing and a video request only logs that.
 */
using System;
using UnityEngine;
using UnityEngine.Advertisements;
using AssemblyCSharp;

public class AdManager : MonoBehaviour {

	string pictureAdZoneId = "pictureZone";

	string videoAdZoneId = string.Empty;

	void Awake() {
		Advertisement.Initialize (Constants.GAME_ID_UNITY_ADS, false);

		Debug.Log ("Awake called on AdManager");
	}

	void Start() {

		Debug.Log ("Start called on AdManager");

		Time.timeScale = 1.0f;
	}

	void PictureAdResultCallBack(ShowResult r) {
		Debug.Log("PictureAd Callback "+r);
	}

	public void DisplayPictureAd() {

		if (Advertisement.isReady ()) {
			ShowOptions options = new ShowOptions {
				pause = false, 
				resultCallback = PictureAdResultCallBack
			};
			Advertisement.Show(pictureAdZoneId, options);
		}
	}

	/// <summary>
	/// AssetAwarder calls this with an acquirable asset's callback, so that asset receives the ad
	/// result.
	/// </summary>
	public void DisplayVideoAd(Action<ShowResult> videoAdResultCallBack) {

		if(Advertisement.isReady()) {
			Debug.Log ("Ad is ready");
			ShowOptions options = new ShowOptions {
				pause = false, 
				resultCallback = videoAdResultCallBack
			};
			Advertisement.Show (null, options);
		} else {
			Debug.Log ("Ad not ready");
		}
	}

	// Update is called once per frame
	void Update () {
	
	}
}
