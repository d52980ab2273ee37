namespace GoogleMobileAds.Api
{

    /// <summary>
    /// An in-app purchase to be processed by an <see cref="ICustomInAppPurchaseProcessor"/>.
    /// </summary>
    public interface ICustomInAppPurchase
    {
        /// <summary>
        /// Gets the identifier of the product purchased.
        /// </summary>
        string ProductId { get; }

        /// <summary>
        /// Records the resolution of the purchase.
        /// </summary>
        /// <param name="resolution"> The purchase resolution type. </param>
        void RecordResolution(PurchaseResolutionType resolution);
    }
}
