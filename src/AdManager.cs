using GoogleMobileAds.Api;
using UnityEngine;

/// <summary>
/// Shows a banner at the bottom of the screen while a menu is open.
/// </summary>
public class AdManager : MonoBehaviour
{
    public string AdUnitId;

    private BannerView bannerView;

    public void RequestBanner()
    {
        // Two menus may open one after the other; only one banner is kept.
        CloseBanner();
        bannerView = new BannerView(AdUnitId, AdSize.Banner, AdPosition.Bottom);
        bannerView.LoadAd(new AdRequest.Builder().Build());
    }

    public void CloseBanner()
    {
        if (bannerView != null)
        {
            bannerView.Destroy();
            bannerView = null;
        }
    }
}
