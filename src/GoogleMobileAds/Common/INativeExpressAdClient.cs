/*
 * Internal contract for a Native Express ad client with the same shape as the banner client:
 * create a view at a preset AdPosition or at x, y coordinates, load an AdRequest, then show, hide
 * or destroy it, with five events reporting load results and user interaction.
 */
using System;
using GoogleMobileAds.Api;

namespace GoogleMobileAds.Common
{   
    internal interface INativeExpressAdClient
    {
        event EventHandler<EventArgs> OnAdLoaded;

        event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        event EventHandler<EventArgs> OnAdOpening;

        event EventHandler<EventArgs> OnAdClosed;

        event EventHandler<EventArgs> OnAdLeavingApplication;

        void CreateNativeExpressAdView(
            string adUnitId,
            AdSize adSize,
            AdPosition position);

        void CreateNativeExpressAdView(
            string adUnitId,
            AdSize adSize,
            int x,
            int y);

        void LoadAd(AdRequest request);

        void ShowNativeExpressAdView();

        void HideNativeExpressAdView();

        // Remove the Native Express ad from the view.
        void DestroyNativeExpressAdView();
    }
}
