using UnityEngine;
using System;
using GoogleMobileAds.Api;

public class AdMobManager : MonoBehaviour {
	
	InterstitialAd interstitial;
	BannerView bannerView;

	private bool hideBanner = true;
	

	// Use this for initialization
	void Start () {

		string interstitialId = "YOUR_ADMOB_INTERSTITIAL_UNIT_ID";

		interstitial = new InterstitialAd(interstitialId);

		interstitial.AdFailedToLoad += HandleAdFailedToLoad;
		
		interstitial.AdLoaded += HandleAdLoaded;

		AdRequest request = new AdRequest.Builder().Build ();
		
		// Load the interstitial with the request.
		interstitial.LoadAd(request);

		// Creates the banner hidden; RequestBanner shows it later.
		LoadRequestBanner ();
	}

	public void HandleAdLoaded(object sender, EventArgs args)
	{
		Debug.Log ("HandleAdLoaded event received.");
	}


	public void HandleAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
	{
		Debug.Log ("Interstitial Failed to load: " + args.Message);
	}

	/// <summary>
	/// Requests the banner.
	/// </summary>
	public void RequestBanner() {
		// The flag is cleared even when no banner exists yet.
		hideBanner = false;
		if (bannerView != null) {
			bannerView.Show ();
		}
	}

	public void LoadRequestBanner() {

		// The previous banner is hidden and destroyed before a new one replaces it, releasing its
		// native view.
		if (bannerView != null) {
			bannerView.Hide ();
			bannerView.Destroy();
		}

		hideBanner = true;
		
		string bannerId = "YOUR_ADMOB_BANNER_UNIT_ID";
		// Create a 320x50 banner at the top of the screen.
		bannerView = new BannerView(bannerId, AdSize.Banner, AdPosition.Top);
		AdRequest request = new AdRequest.Builder().Build ();
		// Load the banner with the request.
		bannerView.LoadAd(request);

		// A new banner always starts hidden until RequestBanner is called.
		if (bannerView != null) {
			bannerView.Hide ();
		}
	}

	public void Update() {

		if (hideBanner && bannerView != null) {
		}
	}


	/// <summary>
	/// Requests the interstitial.
	/// </summary>
	public void RequestInterstitial() {
		// The interstitial is loaded once in Start, and it is shown only once that load has
		// finished.
		if (interstitial != null && interstitial.IsLoaded()) {
			interstitial.Show();
		}
	}
}
