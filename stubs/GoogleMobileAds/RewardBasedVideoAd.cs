// Stands in for the Google Mobile Ads rewarded video (RewardBasedVideoAd): loads on request and, shown, plays through to its reward.
using System;
using UniRx;

namespace GoogleMobileAds.Api
{
    public class RewardBasedVideoAd
    {
        private static RewardBasedVideoAd instance;

        private readonly AdLoader loader = new AdLoader("rewarded video");
        private int epoch;

        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdOpening;
        public event EventHandler<EventArgs> OnAdStarted;
        public event EventHandler<EventArgs> OnAdCompleted;
        public event EventHandler<Reward> OnAdRewarded;
        public event EventHandler<EventArgs> OnAdClosed;
#pragma warning disable 0067
        // Nothing here leaves the application, so this one is never raised.
        public event EventHandler<EventArgs> OnAdLeavingApplication;
#pragma warning restore 0067

        // The SDK's singleton lives as long as the engine's world: after an engine reset the next
        // caller gets a fresh one, without the handlers of the game that is gone.
        public static RewardBasedVideoAd Instance
        {
            get
            {
                int current = MainThreadDispatcher.Touch();
                if (instance == null || instance.epoch != current)
                {
                    instance = new RewardBasedVideoAd();
                    instance.epoch = current;
                }
                return instance;
            }
        }

        private RewardBasedVideoAd()
        {
        }

        public void LoadAd(AdRequest request, string adUnitId)
        {
            this.loader.Load(adUnitId,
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
                ("started", () => this.OnAdStarted?.Invoke(this, EventArgs.Empty)),
                ("completed", () => this.OnAdCompleted?.Invoke(this, EventArgs.Empty)),
                ("rewarded", () => this.OnAdRewarded?.Invoke(this, new Reward { Type = "reward", Amount = 1 })),
                ("closed", () => this.OnAdClosed?.Invoke(this, EventArgs.Empty)));
        }
    }
}
