using UnityEngine;

namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Represents the birth gender of the user.
    /// </summary>
    public enum Gender
    {
        /// <summary>
        /// Unknown is zero, so a default-constructed Gender holds it.
        /// </summary>
        Unknown, // Same as not setting it.
        Male,
        Female
    }
}
