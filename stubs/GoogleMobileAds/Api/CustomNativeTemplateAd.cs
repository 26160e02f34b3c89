// Stand-in for the Google Mobile Ads (AdMob) CustomNativeTemplateAd, named by the SDK file
// src/GoogleMobileAds/Api/CustomNativeEventArgs.cs; none is ever made here.
namespace GoogleMobileAds.Api
{
	public class CustomNativeTemplateAd
	{
	}
}
