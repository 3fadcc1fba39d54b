/*
 * Purchase outcomes with fixed codes 0 to 3; Failure is 0 and so the default.
 */
namespace GoogleMobileAds.Api
{
  public enum PurchaseResolutionType
  {
    Failure = 0,
    Success = 1,
    Cancelled = 2,
    InvalidProduct = 3,
  }
}
