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
        Engine.Advance(5f);
        Assert.Equal(3, lines("ad: banner failed").Length);

        CloudTests.Offline(false);
        Engine.Advance(5f);
        Assert.True(loaded);
    }

    [Fact]
    public void EndingPlaysItsCutsAndReturnsToTheWorld()
    {
        app = TestGame.StartWorld();
        Console.SetOut(output);
        Scene_World world = GameHost.Bind;

        app.PlayEnding();
        Engine.Advance(40f);
        EndingCut04 switchCut = UnityEngine.Object.FindObjectOfType<EndingCut04>();
        Assert.True(switchCut.BeastCreator.enabled);
        Engine.Click(switchCut.BeastCreator.gameObject, Vector2.zero);

        Engine.Advance(12f);
        Assert.Equal(0, UserProperty.ClearAllStage);
        Input.SetMouseButton(0, true);
        Engine.Step();
        Assert.Equal(1, UserProperty.ClearAllStage);

        Engine.Advance(4f);
        Assert.True(UnityEngine.Object.FindObjectOfType<Ending>() == null);
        Assert.Same(world, UnityEngine.Object.FindObjectOfType<Scene_World>());
        Assert.Single(UnityEngine.Object.FindObjectsOfType<Scene_World>());
        Assert.True(world.Battle.StageSelector.m_kRootForwardObject.activeSelf);
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal("01_BossDead BGM_02 02_SwitchOff 03_SwitchBeep 04_SwitchMove 05_SwitchCharging 06_SwitchChargingFinish 07_SwitchClick 08_RobotPunch BGM_05",
            string.Join(" ", lines("sound: Ending_")).Replace("sound: Ending_", ""));
    }
}
