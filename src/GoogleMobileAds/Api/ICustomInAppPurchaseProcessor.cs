namespace GoogleMobileAds.Api
{
    /// <summary>
    /// The interface that an in-app purchase provider must implement to be called by the in-app purchase
    /// infrastructure to process a custom in-app purchase.
    /// </summary>
    public interface ICustomInAppPurchaseProcessor
    {
        /// <summary>
        /// Each purchase passed here should be settled through its RecordResolution call.
        /// </summary>
        void ProcessInAppPurchase(ICustomInAppPurchase purchase);
    }
}
