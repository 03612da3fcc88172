namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Represents an in-app purchase resolution type.
    /// </summary>
    public enum PurchaseResolutionType
    {
        /// <summary>
        /// Failure is zero, so an unset resolution reads as failure.
        /// </summary>
        Failure,
        Success,
        Cancelled,
        InvalidProduct
    }
}
