/*
 * Loads the bottom banner ad and keeps retrying until it loads. Initialize is a coroutine that
 * polls result, which only the OnAdLoaded handler sets to LOADED. A request with no answer within
 * 30 seconds counts as failed. After a 5-second real-time pause, a new request is sent.
 * OnLoadBanner listeners are told once loading succeeds.
 */
using System.Collections;
using UnityEngine;
using GoogleMobileAds.Api;

public class ADServiceBanner : ADServiceFormat
{
    const float LOAD_TIME_OUT = 30f;
    const float RETRY_WAIT_TIME = 5f;

    Broadcaster.MIC onLoadBanner = new Broadcaster.MIC();

    public Broadcaster OnLoadBanner { get { return this.onLoadBanner.Broadcaster; } }

    public IEnumerator Initialize()
    {
        this.MakeBanner();
        this.RequestBanner();

        float elapsedTime = 0;

        // The loop ends only on LOADED, so the coroutine keeps running for as long as ads fail to
        // load.
        while (this.result != LoadResult.LOADED)
        {
            while (this.result == LoadResult.UNKNOWN)
            {
                yield return null;
                // Unscaled time keeps the timeout counting even when timeScale is zero, for
                // example while the game is paused.
                elapsedTime += Time.unscaledDeltaTime;

                if (elapsedTime > LOAD_TIME_OUT)
                {
                    elapsedTime = 0;
                    this.result = LoadResult.FAIL;
                }
            }

            if (this.result == LoadResult.FAIL)
            {
                yield return new WaitForSecondsRealtime(RETRY_WAIT_TIME);
                // Back to UNKNOWN, so the new request gets its own timeout.
                this.result = LoadResult.UNKNOWN;
                this.RequestBanner();
            }
        }
    }

    BannerView banner;

    void MakeBanner()
    {
        this.banner = new BannerView(this.ADs.BannerID, AdSize.Banner, AdPosition.Bottom);
        // A failed load is not heard: the timeout above stands for it.
        this.banner.OnAdLoaded += (sender, args) =>
        {
            this.result = LoadResult.LOADED;
            this.onLoadBanner.Say();
        };
    }

    void RequestBanner()
    {
        this.banner.LoadAd(new AdRequest.Builder().Build());
    }
}
