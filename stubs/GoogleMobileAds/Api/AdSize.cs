// Stand-in for the Google Mobile Ads (AdMob) AdSize: a banner's size (only the one the game asks for).
namespace GoogleMobileAds.Api
{
	public class AdSize
	{
		public static readonly AdSize MediumRectangle = new AdSize();
	}
}
