/*
 * Runs a store purchase as a chain of requirement steps built from the item listing, then either
 * adds the bought quantity to the data store or rolls back and shows a message for each collected
 * status code. StartTransaction builds the chain, blocks input and starts a real-time timeout.
 * Commit and RollBack end the transaction, each clearing the timer, the overlay and the current
 * chain. Update polls the timeout so a purchase that never ends is rolled back.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public interface IPurchaseRequirement {
	void ProcessPurchaseComponent();
	void RollBack();
	List<string> GetStatusCodes();
	void OnComplete(bool completedSuccessfully);
	void SignalComplete(bool success);
}

/// <summary>
/// Purchase step that shows a video ad, failing with the offline code when there is no network.
/// </summary>
internal class WatchAdPurchaseRequirement : ChainedPurchaseRequirement {
	private AdManager adManager;
	private GenericAdAcquirableAsset genericAdAcquirableAsset;
	
	public WatchAdPurchaseRequirement(TransactionManager txM, AdManager adManager, IPurchaseRequirement next) : base(next, txM) {
		this.adManager = adManager;
		genericAdAcquirableAsset = new GenericAdAcquirableAsset(this);
	}
	
	public override void ExecutePurchaseComponent() {
		if(Application.internetReachability != NetworkReachability.NotReachable) {
			adManager.DisplayVideoAd(genericAdAcquirableAsset.actionCallback);
		} else {
			statusCode = TransactionManager.STATUS_NO_INTERNET_CONNECTION;
			// The base call keeps the offline code from being replaced by STATUS_AD_CANCELLED.
			base.OnComplete(false);
		}
	}
	
	/// <summary>
	/// Any failure reported here, such as an unfinished ad, is recorded as STATUS_AD_CANCELLED
	/// before the base handling runs.
	/// </summary>
	public override void OnComplete(bool completedSuccessfully) {
		if(!completedSuccessfully) {
			statusCode = TransactionManager.STATUS_AD_CANCELLED;
		}
		base.OnComplete(completedSuccessfully);
	}
}

public class TransactionManager : MonoBehaviour {
	public AdManager adManager;
	public FacebookConnector facebookConnector;
	public CoinManager coinManager;
	public GUIManager guiManager;
	public Inventory inventory;
	public Text transactionPopupText;
	public GameObject transactionPopupPanel;
	public GameObject inputBlockingOverlayPanel;
	public GameObject equipPopupPanel;
	
	/// <summary>
	/// Set from StartTransaction until Commit or RollBack; the timeout check acts only while it is
	/// true.
	/// </summary>
	bool isTransactionStarted = false;
	IDataStore dataStore;
	internal StoreItemListing storeItemListing;
	int quantity;
	public AnalyticsProxy analyticsProxy;

	public static readonly string STATUS_INSUFFICIENT_COINS = "InsufficientCoins";
	public static readonly string STATUS_INSUFFICIENT_HIGHSCORE = "InsufficientHighScore";
	public static readonly string STATUS_AD_CANCELLED = "AdCancelled";
	public static readonly string STATUS_NO_INTERNET_CONNECTION = "NoInternetConnection";
	public static readonly string STATUS_FB_POST_CANCELLED = "FbPostCancelled";
	Dictionary<string, string> transactionCodeToMessage;
	/// <summary>
	/// Head of the chain for the purchase in progress, null when none is running.
	/// </summary>
	IPurchaseRequirement currentPurchaseRequirement;
	
	// Use this for initialization
	void Start () {
		dataStore = EncryptedDataStore.Instance();
		// Codes missing from this map are shown on rollback as "Unknown Error" followed by the
		// code.
		transactionCodeToMessage = new Dictionary<string, string>();
		transactionCodeToMessage.Add(STATUS_INSUFFICIENT_HIGHSCORE, "You don't have the required High Score to purchase this item.");
		transactionCodeToMessage.Add(STATUS_INSUFFICIENT_COINS, "You don't have the required Coins to purchase this item.");
		transactionCodeToMessage.Add(STATUS_AD_CANCELLED, "Items with a TV icon indicate that you need to watch the Ad until completion to acquire them.");
		transactionCodeToMessage.Add(STATUS_NO_INTERNET_CONNECTION, "Cannot connect to the Internet to display Ad.");
		transactionCodeToMessage.Add(STATUS_FB_POST_CANCELLED, "Post was Cancelled. Items with a Facebook icon indicate you need to post to Facebook to aquire the item. Alternatively you can watch an Ad or purchase the Executive Edition.");
	}

	/// <summary>
	/// Seconds of real time a transaction may run; expiryTime is -1 while no timer runs.
	/// </summary>
	float transactionTimeOut = 45;
	float expiryTime = -1;

	void Update() {
		CheckTimeOut();
	}

	/// <summary>
	/// Builds from the last step backwards, each new step wrapping the previous one as its next, so
	/// the coin step is returned as the head; with only an ad requirement the chain is Coin,
	/// HighScore, WatchAd.
	/// </summary>
	IPurchaseRequirement CreatePurchaseRequirements(StoreItemListing storeItemListing, int quantity) {
		IPurchaseRequirement nextRequirement = null;
		if(storeItemListing.adRequirement) {
			nextRequirement = new WatchAdPurchaseRequirement(this, adManager, nextRequirement);
		}
		if(storeItemListing.fbRequirement) {
			nextRequirement = new FbPostPurchaseRequirement(this, facebookConnector, nextRequirement);
		}
		nextRequirement = new HighScorePurchaseRequirement(this, storeItemListing.minScore, guiManager, nextRequirement);
		// The price scales with quantity: a cost of 5 for 3 units charges 15.
		nextRequirement = new CoinPurchaseRequirement(this, storeItemListing.coinCost*quantity, coinManager, nextRequirement);
		return nextRequirement;
	}

	public void StartTransaction(StoreItemListing storeItemListing, int quantity) {
		if(inputBlockingOverlayPanel != null)
			inputBlockingOverlayPanel.SetActive(true);
		isTransactionStarted = true;
		this.storeItemListing = storeItemListing;
		this.quantity = quantity;
		
		IPurchaseRequirement firstComponent = CreatePurchaseRequirements(storeItemListing, quantity);
		currentPurchaseRequirement = firstComponent;

		try {
			StartTimer(); 
			firstComponent.ProcessPurchaseComponent();
		} catch(System.Exception e) {
			Debug.LogError(e);
			RollBack();
			transactionPopupText.text = "An unknown error occurred. Ensure you are connected to the Internet.";
		}
	}

	void StartTimer() {
		// Real time is used, so the timeout still runs while Pause holds the time scale at 0.
		expiryTime = Time.realtimeSinceStartup + transactionTimeOut;
	}

	void StopTimer() {
		expiryTime = -1;
	}

	void CheckTimeOut() {
		// The expiryTime > 0 test keeps a stopped timer, at -1, from ever expiring.
		if(isTransactionStarted && Time.realtimeSinceStartup > expiryTime && expiryTime > 0) {
			RollBack();
			transactionPopupText.text = "An unknown error occurred. Ensure you are connected to the Internet.";
		}
	}

	public void Commit() {
		StopTimer();
		if(inputBlockingOverlayPanel != null)
			inputBlockingOverlayPanel.SetActive(false);
		if(equipPopupPanel != null)
			equipPopupPanel.SetActive(true);
		isTransactionStarted = false;
		int currentQuantity = 0;
		currentQuantity = dataStore.GetPlayerOption<int>(storeItemListing.assetName.ToString(), currentQuantity);
		// Adds to what is already owned: with 2 stored and 3 bought, 5 is written under the
		// asset's name.
		quantity += currentQuantity;
		dataStore.SetPlayerOption<int>(storeItemListing.assetName.ToString(), quantity);
		Debug.Log("Committing " + storeItemListing.assetName.ToString());
		coinManager.SaveCoins();
		dataStore.ForceWrite();
		this.currentPurchaseRequirement = null;
		inventory.UpdateInventory();
		if(analyticsProxy != null)
			analyticsProxy.SaveSingleEvent(storeItemListing.assetName.ToString());
	}
	
	public void RollBack() {
		StopTimer();
		if(inputBlockingOverlayPanel != null)
			inputBlockingOverlayPanel.SetActive(false);
		isTransactionStarted = false;
		
		Debug.LogWarning("Rollback called");
		// The chain undoes its steps before its status codes are read.
		currentPurchaseRequirement.RollBack();
		string txnMessage = "";
		
		foreach(string status in currentPurchaseRequirement.GetStatusCodes()) {
			// Empty codes are skipped; each other code is sent to analytics and adds one line of
			// text.
			if(status == string.Empty)
				continue;
			if(analyticsProxy != null)
				analyticsProxy.SaveSingleEvent(status);
			txnMessage += transactionCodeToMessage.ContainsKey(status) ? transactionCodeToMessage[status] : "Unknown Error " + status;
			txnMessage += "\n";
		}
		
		transactionPopupText.text = txnMessage;
		transactionPopupPanel.SetActive(true);
		this.currentPurchaseRequirement = null;
	}
}
