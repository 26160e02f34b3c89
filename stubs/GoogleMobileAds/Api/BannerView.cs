// Stand-in for the Google Mobile Ads (AdMob) BannerView: no ad is ever loaded, so nothing is shown.
namespace GoogleMobileAds.Api
{
	public class BannerView
	{
		public BannerView(string adUnitId, AdSize adSize, AdPosition position)
		{
		}

		public void LoadAd(AdRequest request)
		{
		}

		public void Show()
		{
		}

		public void Hide()
		{
		}
	}
}
