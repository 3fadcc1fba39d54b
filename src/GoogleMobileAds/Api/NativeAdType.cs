namespace GoogleMobileAds.Api
{
    /// <summary>
    /// The only member is CustomTemplate, value 0, which is also the default.
    /// </summary>
    public enum NativeAdType
    {
        /// <summary>
        /// Represents a custom format native ad.
        /// https://developers.google.com/ad-manager/mobile-ads-sdk/android/native/custom-format-ads
        /// https://developers.google.com/ad-manager/mobile-ads-sdk/ios/native/custom-format-ads
        /// </summary>
        CustomTemplate
    }
}
