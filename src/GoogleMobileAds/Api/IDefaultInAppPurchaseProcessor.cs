namespace GoogleMobileAds.Api
{
    /// <summary>
    ///  An in-app purchase processor to detect and handle Android consumables.
    /// </summary>
    public interface IDefaultInAppPurchaseProcessor
    {
        /// <summary>
        /// Notifies an in-app purchase processor of a completed InAppPurchase.
        /// </summary>
        /// <param name="result"/> A <see cref="IInAppPurchaseResult"/> object.
        void ProcessCompletedInAppPurchase(IInAppPurchaseResult result);

        /// <summary>
        /// Checks whether or not the SKU matches an existing product ID in the application's developer console.
        /// </summary>
        /// <param name="sku">A given inapp SKU ID.</param>
        /// <returns> True if the given SKU exists as an active product in the developer console.</returns>
        bool IsValidPurchase(string sku);

        /// <summary>
        /// Gets the android public key from the developer console for receipt verification.
        /// If the developer console does not have a LICENSING AND IN-APP BILLING item, return null.
        /// </summary>
        string AndroidPublicKey { get; }

    }
}
