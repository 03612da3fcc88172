namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Represents the different types of native ads.
    /// </summary>
    public enum NativeAdType
    {
        /// <summary>
        /// Native ads with assets defined by the ad unit.
        /// </summary>
        CustomTemplate
    }
}
