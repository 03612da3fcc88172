namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Interface that a consuming application must implement in order to consume in-app purchases
    /// handled by Google.
    /// </summary>
    public interface IDefaultInAppPurchaseProcessor
    {
        string AndroidPublicKey { get; }

        /// <summary>
        /// Receives each completed purchase; completion is signalled through the result's
        /// FinishPurchase.
        /// </summary>
        void ProcessCompletedInAppPurchase(IInAppPurchaseResult result);

        bool IsValidPurchase(string sku);
    }
}
