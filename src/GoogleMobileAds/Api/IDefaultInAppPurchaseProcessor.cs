using GoogleMobileAds.Common;
namespace GoogleMobileAds.Api
{
    public interface IDefaultInAppPurchaseProcessor
    {
        /// <summary>
        /// Callback to handle an in-app purchase from a Dynamic App Install
        /// ad.
        /// </summary>
        void ProcessCompletedInAppPurchase(IInAppPurchaseResult result);
        bool IsValidPurchase(string sku);

        /// <summary>
        /// Getter only; the key is read, never set, through this interface.
        /// </summary>
        string AndroidPublicKey { get; }

    }
}
