// Stand-in for GoogleMobileAds.Api.CustomNativeEventArgs (Google Mobile Ads): a loaded custom native ad event.
using System;

namespace GoogleMobileAds.Api
{
    public class CustomNativeEventArgs : EventArgs
    {
    }
}
