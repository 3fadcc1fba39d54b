/*
 * Ad loader client with LoadAd taking an AdRequest, plus two events: one for failed loads and one
 * carrying custom native template ads.
 */
using System;
using GoogleMobileAds.Api;

namespace GoogleMobileAds.Common
{
    public interface IAdLoaderClient
    {
        event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        event EventHandler<CustomNativeEventArgs>
            OnCustomNativeTemplateAdLoaded;
		void LoadAd(AdRequest request);
    }
}
