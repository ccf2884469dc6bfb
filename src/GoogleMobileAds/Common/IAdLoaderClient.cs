using System;
using GoogleMobileAds.Api;

namespace GoogleMobileAds.Common
{
    // Client API for loading ads.
    public interface IAdLoaderClient
    {
        // Called when a CustomNativeTemplate ad has loaded.
        event EventHandler<CustomNativeEventArgs> OnCustomNativeTemplateAdLoaded;

        // Called when a native template ad fails to load.
        event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;                               

        /// <summary>
        /// The result arrives only through the two events above, so subscribe before calling this.
        /// </summary>
        void LoadAd(AdRequest request);  
    }
}
