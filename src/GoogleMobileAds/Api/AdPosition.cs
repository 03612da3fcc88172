using UnityEngine;

namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Represents the ad positions available for banner ads.
    /// </summary>
    public enum AdPosition
    {
        /// <summary>
        /// Top is zero, the value an unset AdPosition field holds.
        /// </summary>
        Top,
        Bottom,
        TopLeft,
        TopRight,
        BottomLeft,
        BottomRight,
        Center
    }
}
