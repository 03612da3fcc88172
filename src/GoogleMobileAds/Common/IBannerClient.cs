/*
 * Internal contract for a banner client: it creates a view either at a preset AdPosition or at x,
 * y coordinates, loads an AdRequest into it, and shows, hides or destroys it. Load results and
 * user interaction are reported through the five EventHandler events.
 */
using System;
using GoogleMobileAds.Api;

namespace GoogleMobileAds.Common
{
    internal interface IBannerClient
    {
        event EventHandler<EventArgs> OnAdLoaded;

        event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        event EventHandler<EventArgs> OnAdOpening;

        event EventHandler<EventArgs> OnAdClosed;

        event EventHandler<EventArgs> OnAdLeavingApplication;

        void CreateBannerView(
            string adUnitId,
            AdSize adSize,
            AdPosition position);

        void CreateBannerView(
            string adUnitId,
            AdSize adSize,
            int x,
            int y);

        void LoadAd(AdRequest request);

        void ShowBannerView();

        void HideBannerView();

        // Remove the banner ad from the view.
        void DestroyBannerView();
    }
}
