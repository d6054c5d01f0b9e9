// Stand-in for the Google Mobile Ads plug-in, the ad network: no ad is shown, and initialising and
// requesting a banner print a line.
using UnityEngine;

namespace GoogleMobileAds.Api
{
	public static class MobileAds
	{
		public static void Initialize(string appId) => Debug.Log("[ads] initialised " + appId);
	}

	public enum AdSize
	{
		Banner,
	}

	public enum AdPosition
	{
		Bottom,
	}

	public class AdRequest
	{
		public class Builder
		{
			public AdRequest Build() => new AdRequest();
		}
	}

	public class BannerView
	{
		readonly string banner;

		public BannerView(string adUnitId, AdSize size, AdPosition position)
		{
			banner = size + " " + adUnitId + " at the " + position;
		}

		public void LoadAd(AdRequest request) => Debug.Log("[ads] requested " + banner);
	}
}
