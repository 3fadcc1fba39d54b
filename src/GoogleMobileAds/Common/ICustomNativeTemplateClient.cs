using System.Collections.Generic;

namespace GoogleMobileAds.Common
{
    /// <summary>
    /// The key arguments below are asset names, as listed by GetAvailableAssetNames.
    /// </summary>
    public interface ICustomNativeTemplateClient
    {
        /// <summary>
        /// Identifies the type of this ad.
        /// </summary>
        /// <returns>The template id.</returns>
        string GetTemplateId();

        /// <summary>
        /// Gets a byte array of the specified image.
        /// </summary>
        /// <returns>The image byte array.</returns>
        /// <param name="key">Image key.</param>
        byte[] GetImageByteArray(string key);

        /// <summary>
        /// Gets the available asset names for this native ad.
        /// </summary>
        /// <returns>The available asset names.</returns>
        List<string> GetAvailableAssetNames();

        /// <summary>
        /// Retrieve the value of the said asset name.
        /// </summary>
        /// <returns>The value of the said asset name.</returns>
        /// <param name="key">Asset name.</param>
        string GetText(string key);

        /// <summary>
        /// Perform the click action for the said asset.
        /// </summary>
        /// <param name="assetName">Asset name.</param>
        void PerformClick(string assetName);

        /// <summary>
        /// Records the impression.
        /// </summary>
        void RecordImpression();
    }
}
