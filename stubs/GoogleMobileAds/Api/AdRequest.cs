// Stand-in for the Google Mobile Ads (AdMob) AdRequest and its Builder: an empty ad request.
namespace GoogleMobileAds.Api
{
	public class AdRequest
	{
		public class Builder
		{
			public AdRequest Build()
			{
				return new AdRequest();
			}
		}
	}
}
