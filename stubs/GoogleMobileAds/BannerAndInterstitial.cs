// Stands in for the Google Mobile Ads banner (BannerView) and interstitial (InterstitialAd).
using System;

namespace GoogleMobileAds.Api
{
    public class BannerView
    {
        private readonly AdLoader loader = new AdLoader("banner");
        private readonly string adUnitId;
        private bool destroyed;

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
            if (this.destroyed)
            {
                return;
            }
            this.loader.Load(this.adUnitId,
                () =>
                {
                    this.Visible = true;
                    this.OnAdLoaded?.Invoke(this, EventArgs.Empty);
                },
                message => this.OnAdFailedToLoad?.Invoke(this, new AdFailedToLoadEventArgs { Message = message }));
        }

        public void Show()
        {
            this.Visible = !this.destroyed && this.loader.Loaded;
            Console.WriteLine("ad: banner " + (this.Visible ? "shown" : "not loaded, nothing shown"));
        }

        public void Hide()
        {
            this.Visible = false;
            Console.WriteLine("ad: banner hidden");
        }

        public void Destroy()
        {
            this.destroyed = true;
            this.Visible = false;
            this.loader.Forget();
            Console.WriteLine("ad: banner destroyed");
        }
    }

    public class InterstitialAd
    {
        private readonly AdLoader loader = new AdLoader("interstitial");
        private readonly string adUnitId;

        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdOpening;
        public event EventHandler<EventArgs> OnAdClosed;

        public InterstitialAd(string adUnitId)
        {
            this.adUnitId = adUnitId;
        }

        public void LoadAd(AdRequest request)
        {
            this.loader.Load(this.adUnitId,
                () => this.OnAdLoaded?.Invoke(this, EventArgs.Empty),
                message => this.OnAdFailedToLoad?.Invoke(this, new AdFailedToLoadEventArgs { Message = message }));
        }

        public bool IsLoaded()
        {
            return this.loader.Loaded;
        }

        public void Show()
        {
            this.loader.Show(
                ("opening", () => this.OnAdOpening?.Invoke(this, EventArgs.Empty)),
                ("closed", () => this.OnAdClosed?.Invoke(this, EventArgs.Empty)));
        }

        public void Destroy()
        {
            this.loader.Forget();
            Console.WriteLine("ad: interstitial destroyed");
        }
    }
}
