namespace GoogleMobileAds.Common
{
    // The Google Mobile Ads client interface.
    public interface IMobileAdsClient
    {
        // Initialize client.
        void Initialize(string appId);

        // Set application volume
        void SetApplicationVolume(
            float volume
        );

        // Set application muted
        void SetApplicationMuted(
            bool muted
        );

        // iOS: Sets whether the app pauses when it goes to the background.
        void SetiOSAppPauseOnBackground(
            bool pause
        );
    }
}
