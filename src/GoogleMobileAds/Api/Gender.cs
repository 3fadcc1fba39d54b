namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Unknown is 0, so it is the default value.
    /// </summary>
    public enum Gender
    {
        /// <summary>
        /// Gender is unknown.
        /// </summary>
        Unknown,
        /// <summary>
        /// Male gender.
        /// </summary>
        Male,
        /// <summary>
        /// Female gender.
        /// </summary>
        Female,
    }
}
