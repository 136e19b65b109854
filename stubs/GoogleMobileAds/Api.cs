// Stand-in for the mobile ads service (not reachable here): a banner prints when it is shown and
// when it is destroyed; the request and event types are plain holders.
using System;

namespace GoogleMobileAds.Api
{
    public class AdSize
    {
        public static readonly AdSize Banner = new AdSize();
    }

    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build() => new AdRequest();
        }
    }

    public class AdFailedToLoadEventArgs : EventArgs { }

    public class CustomNativeEventArgs : EventArgs { }

    public class BannerView
    {
        readonly Enum position;
        /// <summary>AdPosition is in the game's own copy of the ads API, which this assembly cannot see.</summary>
        public BannerView(string adUnitId, AdSize size, Enum position) { this.position = position; }
        public void LoadAd(AdRequest request) => Console.WriteLine("[ad] banner shown at " + position);
        public void Destroy() => Console.WriteLine("[ad] banner destroyed");
    }
}
