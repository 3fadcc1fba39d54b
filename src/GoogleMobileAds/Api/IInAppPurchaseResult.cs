/*
 * Purchase result exposing its product id and a FinishPurchase call.
 */
namespace GoogleMobileAds.Api
{
  public interface IInAppPurchaseResult
  {
    string ProductId
    {
      get;
    }

    void FinishPurchase();
  }
}
