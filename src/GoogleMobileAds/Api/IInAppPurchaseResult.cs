namespace GoogleMobileAds.Api
{
    /// <summary>
    /// A completed purchase passed to ProcessCompletedInAppPurchase, identified by its product id.
    /// </summary>
    public interface IInAppPurchaseResult
    {
        /// <summary>
        /// Gets the productId for the InAppPurchaseResult.
        /// </summary>
        string ProductId { get;  }

        /// <summary>
        /// Finish a successful in-app purchase by securely acknowledging receipt to Google Play.
        /// </summary>
        void FinishPurchase();
    }
}
