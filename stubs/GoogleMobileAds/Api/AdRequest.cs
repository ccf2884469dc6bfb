// Stand-in for GoogleMobileAds.Api.AdRequest (Google Mobile Ads): an ad request; carries nothing here.
namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
    }
}
