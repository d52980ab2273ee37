namespace GoogleMobileAds.Api
{
        /// <summary>
        /// The type of in-app purchase resolution.
        /// </summary>
        /// <remarks>
        /// A purchase is considered finished when it has successfully been charged to the
        /// user's account.
        /// </remarks>
        public enum PurchaseResolutionType
        {
            /// <summary>
            /// The purchase attempt failed.
            /// </summary>
            Failure,

            /// <summary>
            /// The purchase succeeded.
            /// </summary>
            Success,

            /// <summary>
            /// The user cancelled the purchase.
            /// </summary>
            Cancelled,

            /// <summary>
            /// Product not found.
            /// </summary>
            InvalidProduct
        }
}
