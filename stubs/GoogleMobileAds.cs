// Stand-in for the mobile-ads plug-in, an ad service that is not rebuilt: no network, an ad is
// loaded as soon as it is asked for, and showing it writes one line.
using System;

namespace GoogleMobileAds.Api
{
	public class InterstitialAd
	{
		string adUnitId;
		bool loaded;

		public InterstitialAd(string adUnitId)
		{
			this.adUnitId = adUnitId;
		}

		public void LoadAd(AdRequest request)
		{
			loaded = true;
		}

		public bool IsLoaded()
		{
			return loaded;
		}

		public void Show()
		{
			Console.WriteLine("Interstitial " + adUnitId + " shown");
		}
	}

	public class AdRequest
	{
		public class Builder
		{
			public Builder AddTestDevice(string deviceId)
			{
				return this;
			}

			public AdRequest Build()
			{
				return new AdRequest();
			}
		}
	}
}
