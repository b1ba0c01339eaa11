// Stand-in for the mobile ads SDK (GoogleMobileAds.Api). No ad network is reached: a banner prints
// when it is shown or hidden, and an interstitial fills at once unless the environment variable
// ADS_NO_FILL is set, as on a device without network.
using System;

namespace GoogleMobileAds.Api
{
	public class AdRequest
	{
		public const string TestDeviceSimulator = "SIMULATOR";

		/// <summary>No ad network is asked, so the test devices are not kept.</summary>
		public class Builder
		{
			public Builder AddTestDevice(string deviceId) => this;
			public AdRequest Build() => new AdRequest();
		}
	}

	public class AdSize
	{
		public static readonly AdSize SmartBanner = new AdSize();
	}

	public enum AdPosition { Bottom }

	public class BannerView
	{
		public BannerView(string adUnitId, AdSize adSize, AdPosition position) { }
		public void LoadAd(AdRequest request) => Console.WriteLine("banner shown");
		public void Hide() => Console.WriteLine("banner hidden");
	}

	public class InterstitialAd
	{
		bool loaded;
		public event EventHandler<EventArgs> OnAdLoaded;
		public event EventHandler<EventArgs> OnAdClosed;

		public InterstitialAd(string adUnitId) { }

		public void LoadAd(AdRequest request)
		{
			if (Environment.GetEnvironmentVariable("ADS_NO_FILL") != null) return;
			loaded = true;
			Console.WriteLine("interstitial loaded");
			OnAdLoaded?.Invoke(this, EventArgs.Empty);
		}

		public bool IsLoaded() => loaded;

		/// <summary>Shows a loaded ad once; the player dismisses it at once.</summary>
		public void Show()
		{
			if (!loaded) return;
			loaded = false;
			Console.WriteLine("interstitial shown");
			OnAdClosed?.Invoke(this, EventArgs.Empty);
		}
	}
}
