namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Represents an in-app purchase that isn't handled by Google.
    /// </summary>
    public interface ICustomInAppPurchase
    {
        string ProductId { get; }

        /// <summary>
        /// Reports this purchase's final outcome as a PurchaseResolutionType value.
        /// </summary>
        void RecordResolution(PurchaseResolutionType resolution);
    }
}
