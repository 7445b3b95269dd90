// Stand-in for the AdMob SDK (GoogleMobileAds.Api): no ad service is reached; ads load at once
// and keep whether they are shown.
using System;

namespace GoogleMobileAds.Api
{
	public class AdRequest
	{
		public class Builder
		{
			public AdRequest Build() => new AdRequest();
		}
	}

	public class AdFailedToLoadEventArgs : EventArgs
	{
		public string Message { get; set; }
	}

	public class AdSize
	{
		public static readonly AdSize Banner = new AdSize();
	}

	public enum AdPosition { Top, Bottom }

	public class InterstitialAd
	{
		/// <summary>The interstitial the game created last.</summary>
		public static InterstitialAd last { get; private set; }
		bool loaded;
		public bool shown { get; private set; }
		public event EventHandler<EventArgs> AdLoaded;
		public event EventHandler<AdFailedToLoadEventArgs> AdFailedToLoad;

		public InterstitialAd(string adUnitId) { last = this; }

		public void LoadAd(AdRequest request)
		{
			loaded = true;
			AdLoaded?.Invoke(this, EventArgs.Empty);
		}

		public bool IsLoaded() => loaded;
		public void Show() => shown = true;
	}

	public class BannerView
	{
		/// <summary>The banner the game created last.</summary>
		public static BannerView last { get; private set; }
		public bool visible { get; private set; }
		public bool destroyed { get; private set; }

		public BannerView(string adUnitId, AdSize size, AdPosition position) { last = this; }
		public void LoadAd(AdRequest request) => visible = true;
		public void Show() => visible = true;
		public void Hide() => visible = false;
		public void Destroy() => destroyed = true;
	}
}
