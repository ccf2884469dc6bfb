namespace GoogleMobileAds.Api
{
    // Constants for setting the desired gender in ad requests.
    public enum Gender
    {
        /// <summary>
        /// Unknown is 0, so an unset Gender field reads as Unknown.
        /// </summary>
        Unknown,
        Male,
        Female
    }
}
