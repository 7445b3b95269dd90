/*
 * Plays a video ad whose result goes to the linked asset's callback.
 */
using UnityEngine;

public class AssetAwarder : MonoBehaviour {

	public AdManager adManager;

	public AcquirableAsset acquirableAsset;

	public void AwardAsset() {
		adManager.DisplayVideoAd (acquirableAsset.actionCallback);
	}
}
