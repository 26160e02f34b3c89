// Stand-in for the Google Mobile Ads (AdMob) AdPosition: where a banner sits on the screen.
namespace GoogleMobileAds.Api
{
	public enum AdPosition
	{
		Top,
	}
}
