namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Native ad type.
    /// </summary>
    public enum NativeAdType
    {
        /// <summary>
        /// Custom template is the only native ad type listed.
        /// </summary>
        CustomTemplate,
    }
}
