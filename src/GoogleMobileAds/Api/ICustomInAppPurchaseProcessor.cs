using GoogleMobileAds.Common;

namespace GoogleMobileAds.Api
{
  /// <summary>
  /// This interface should be implemented to add custom responses to an in-app purchase
  /// being sent by a store-kit aggregated mediation network. The object that implements this
  /// interface should be given to the Google Mobile Ads Unity Plugin by setting the
  /// GoogleMobileAds.Api.CustomInAppPurchase.Processor static property.
  /// </summary>
  public interface ICustomInAppPurchaseProcessor
  {
    /// <summary>
    /// Determines how an in-app purchase sent by a store-kit aggregated mediation network
    /// should be responded to. The caller of this callback assumes that the purchase
    /// has been successful, but will wait for a call to
    /// GoogleMobileAds.Api.IInAppPurchase.RecordResolution(), so that the mediation return
    /// properly reflects the payout for the in-app purchase.
    /// </summary>
    /// <param name="purchase">An object that has a product ID and which can be used to report a
    /// resolution for the purchase.</param>
    void ProcessInAppPurchase(ICustomInAppPurchase purchase);
  }
}
