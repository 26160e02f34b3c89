// Stand-in for the Google Mobile Ads (AdMob) InterstitialAd: no ad is ever loaded (IsLoaded is false).
namespace GoogleMobileAds.Api
{
	public class InterstitialAd
	{
		public InterstitialAd(string adUnitId)
		{
		}

		public void LoadAd(AdRequest request)
		{
		}

		public bool IsLoaded()
		{
			return false;
		}

		public void Show()
		{
		}
	}
}
