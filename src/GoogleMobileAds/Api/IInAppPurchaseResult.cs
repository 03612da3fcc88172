namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Represents the completed user purchase of an in-app product.
    /// </summary>
    public interface IInAppPurchaseResult
    {
        string ProductId { get; }

        /// <summary>
        /// Completes this purchase; ProductId identifies which product was bought.
        /// </summary>
        void FinishPurchase();
    }
}
