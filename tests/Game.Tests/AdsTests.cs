/*
 * Drives the reward-video and banner ad flows on the simulated engine clock and checks what
 * reaches the result callback, the pause and effect-volume state, and the "ad:" lines printed to
 * the console. Every test calls start(), which boots the game and only then points Console.Out at
 * output, so lines() sees nothing printed during start-up. Dispose restores the console and calls
 * CloudTests.Offline(false), so a test that fails while offline cannot leave the next one offline.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using GoogleMobileAds.Api;
using UnityEngine;
using Xunit;
using Result = ADServiceComponent.eRewardVideoResult;

public class AdsTests : IDisposable
{
    TextWriter console = Console.Out;
    StringWriter output = new StringWriter();
    List<Result> results = new List<Result>();

    public void Dispose()
    {
        CloudTests.Offline(false);
        Console.SetOut(console);
    }

    App app;

    void start()
    {
        app = TestGame.Start();
        Console.SetOut(output);
    }

    string[] lines(string start)
    {
        return output.ToString().Split('\n').Where(l => l.StartsWith(start)).ToArray();
    }

    void stepUntilPaused()
    {
        // Ten frames is only a cap: if the ad never pauses the app, the loop stops and the asserts
        // below fail rather than hang.
        for (int i = 0; i < 10 && !app.IsPaused; i++)
            Engine.Step();
    }

    [Fact]
    public void RewardVideoPausesMutedAndAnswersOnce()
    {
        start();
        UserProperty.SFX = 0.7f;
        Engine.Advance(0.5f);

        app.ADs.ReqestShowRewardVideo(results.Add);
        // The second request comes while the first is pending, and results ends up with a single
        // REWARDED, so it gets no answer of its own.
        app.ADs.ReqestShowRewardVideo(results.Add);
        stepUntilPaused();
        Assert.Equal(0f, app.Sound.Fx.Volumn);
        Assert.Empty(results);

        Engine.Advance(0.5f);
        Assert.Equal(new[] { Result.REWARDED }, results);
        Assert.False(app.IsPaused);
        Assert.Equal(0.7f, app.Sound.Fx.Volumn);
        Assert.True(RewardBasedVideoAd.Instance.IsLoaded());
    }

    [Fact]
    public void ReturnToGameEndsTheAd()
    {
        start();
        Engine.Advance(0.5f);

        app.ADs.ReqestShowRewardVideo(results.Add);
        stepUntilPaused();
        Engine.ApplicationPause(true);
        Engine.ApplicationPause(false);
        Engine.Step();

        Assert.Equal(new[] { Result.CLOSED }, results);
        Assert.False(app.IsPaused);
    }

    [Fact]
    public void OfflinePreloadRetriesEverySixSeconds()
    {
        CloudTests.Offline(true);
        start();
        Engine.Advance(12.5f);
        app.ADs.ReqestShowRewardVideo(results.Add);
        Engine.Advance(0.5f);
        Assert.Equal(new[] { Result.NOT_LOADED }, results);

        CloudTests.Offline(false);
        // Back online after 13 s of advancing, nothing has loaded at 17.5 s but the video has at
        // 18.5 s, so the retry between the two is the first to succeed.
        Engine.Advance(4.5f);
        Assert.False(RewardBasedVideoAd.Instance.IsLoaded());
        Engine.Advance(1f);
        Assert.True(RewardBasedVideoAd.Instance.IsLoaded());
        // One retry path: the video loads once.
        Engine.Advance(6f);
        Assert.Single(lines("ad: rewarded video loaded"));
    }

    [Fact]
    public void BannerTimesOutAndRetriesUntilLoaded()
    {
        CloudTests.Offline(true);
        start();
        ADServiceBanner banner = new ADServiceBanner();
        bool loaded = false;
        banner.OnLoadBanner.Subscribe(() => loaded = true);

        app.ADs.StartCoroutine(banner.Initialize());
        Engine.Advance(29f);
        Assert.Single(lines("ad: banner failed"));
        Engine.Advance(6.5f);
        Assert.Equal(2, lines("ad: banner failed").Length);
        // Each new request waits out its own timeout.
        Engine.Advance(29f);
        Assert.Equal(2, lines("ad: banner failed").Length);

        CloudTests.Offline(false);
        Engine.Advance(6f);
        Assert.True(loaded);
    }
}
