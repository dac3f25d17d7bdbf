// Stands in for the Google Mobile Ads banner (BannerView).
using System;

namespace GoogleMobileAds.Api
{
    public class BannerView
    {
        private readonly AdLoader loader = new AdLoader("banner");
        private readonly string adUnitId;

        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        public AdSize Size { get; private set; }
        public AdPosition Position { get; private set; }
        public bool Visible { get; private set; }

        public BannerView(string adUnitId, AdSize adSize, AdPosition position)
        {
            this.adUnitId = adUnitId;
            this.Size = adSize;
            this.Position = position;
        }

        // A banner shows itself once loaded.
        public void LoadAd(AdRequest request)
        {
            // The AdRequest is ignored here; the real SDK sends its targeting and extras with the
            // load.
            this.loader.Load(this.adUnitId,
                () =>
                {
                    this.Visible = true;
                    this.OnAdLoaded?.Invoke(this, EventArgs.Empty);
                },
                message => this.OnAdFailedToLoad?.Invoke(this, new AdFailedToLoadEventArgs { Message = message }));
        }
    }
}
