namespace GoogleMobileAds.Api
{
    // Different types of native ads
    public enum NativeAdType
    {
        /// <summary>
        /// This is the sole value, so it is also the default for any field of this type.
        /// </summary>
        CustomTemplate
    }
}
