namespace GoogleMobileAds.Api
{
    // Specifies the position of an ad.
    public enum AdPosition
    {
        /// <summary>
        /// These are implicit ordinals 0–6 in this order, and inserting an entry renumbers every
        /// later position.
        /// </summary>
        Top,    // Ad is positioned at the top of the screen.
        Bottom, // Ad is positioned at the bottom of the screen.
        TopLeft,     // Ad is positioned at the top-left of the screen.
        TopRight,     // Ad is positioned at the top-right of the screen.
        BottomLeft,  // Ad is positioned at the bottom-left of the screen.
        BottomRight,  // Ad is positioned at the bottom-right of the screen.
        Center        // Ad is positioned at the horizontal and vertical center of the screen.
    }
}
