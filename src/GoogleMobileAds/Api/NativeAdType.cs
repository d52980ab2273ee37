using System;

using UnityEngine;
using GoogleMobileAds;
using GoogleMobileAds.Common;

namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Enum for native ad types.
    /// </summary>
    public enum NativeAdType
    {
        /// <summary>
        /// CustomTemplate is the only member, so it is also the default.
        /// </summary>
        CustomTemplate
    };
}
