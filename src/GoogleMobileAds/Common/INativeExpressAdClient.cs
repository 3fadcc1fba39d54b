using System;
using GoogleMobileAds.Api;

namespace GoogleMobileAds.Common
{
    /// <summary>
    /// Not public, so only this assembly can implement or call it. The two
    /// CreateNativeExpressAdView overloads place the view by AdPosition or by x and y. LoadAd
    /// returns nothing; results come through the events.
    /// </summary>
    interface INativeExpressAdClient
    {
		/// <summary>
		/// Called when an ad request has successfully loaded.
		/// </summary>
		event EventHandler<EventArgs> OnAdLoaded;

		/// <summary>
		/// Called when an ad request failed to load.
		/// </summary>
		event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

		/// <summary>
		/// Called when an ad is clicked.
		/// </summary>
		event EventHandler<EventArgs> OnAdOpening;

		/// <summary>
		/// Called when the user is about to return to the application after clicking on an ad.
		/// </summary>
		event EventHandler<EventArgs> OnAdClosed;

		/// <summary>
		/// Called when the ad click caused the user to leave the application.
		/// </summary>
		event EventHandler<EventArgs> OnAdLeavingApplication;

        // <summary>
        // Creates a NativeExpressAdView at the specified AdPosition.
        // </summary>
        void CreateNativeExpressAdView(string adUnitId, AdSize adSize, AdPosition position);

        // <summary>
        // Creates a NativeExpressAdView at the specified position.
        // </summary>
        void CreateNativeExpressAdView(string adUnitId, AdSize adSize, int x, int y);

		// <summary>
		// Loads a native express ad.
		// </summary>
		void LoadAd(AdRequest request);

		/// <summary>
		/// Shows the NativeExpressAdView on the screen.
		/// </summary>
		void ShowNativeExpressAdView();

		/// <summary>
		/// Hides the NativeExpressAdView from the screen.
		/// </summary>
		void HideNativeExpressAdView();

        /// <summary>
        /// Removes the NativeExpressAdView from the screen.
        /// </summary>
        void DestroyNativeExpressAdView();
        
    }
}
