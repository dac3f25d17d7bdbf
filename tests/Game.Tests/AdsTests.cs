using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using GoogleMobileAds.Api;
using UnityEngine;
using Xunit;
using Result = ADServiceComponent.eRewardVideoResult;

public class AdsTests : System.IDisposable
{
    public void Dispose() { Assert.Null(Engine.LastException); }
    static void offline(bool off)
    {
        Environment.SetEnvironmentVariable("GAME_OFFLINE", off ? "1" : null);
    }

    static StringWriter captureOutput()
    {
        StringWriter output = new StringWriter();
        Console.SetOut(output);
        return output;
    }

    static int count(StringWriter output, string line)
    {
        return output.ToString().Split('\n').Count(l => l.StartsWith(line));
    }

    static void stepUntilPaused(App app)
    {
        for (int i = 0; i < 10 && !app.IsPaused; i++)
            Engine.Step();
    }

    [Fact]
    public void ARewardVideoPausesMutedAnswersOnceAndResumesWithThePlayersVolumes()
    {
        App app = TestGame.Start();
        UserProperty.SFX = 0.7f;
        UserProperty.BGM = 0.4f;
        Engine.Advance(0.5f);
        List<Result> results = new List<Result>();

        app.ADs.ReqestShowRewardVideo(results.Add);
        app.ADs.ReqestShowRewardVideo(results.Add);
        stepUntilPaused(app);
        Assert.True(app.IsPaused);
        Assert.Equal(0f, app.Sound.Fx.Volumn);
        Assert.Equal(0f, app.Sound.Bgm.Volumn);
        Assert.Empty(results);

        Engine.Advance(0.5f);
        Assert.Equal(new[] { Result.REWARDED }, results);
        Assert.False(app.IsPaused);
        Assert.Equal(0.7f, app.Sound.Fx.Volumn);
        Assert.Equal(0.4f, app.Sound.Bgm.Volumn);
        // The next ad is asked for.
        Assert.True(RewardBasedVideoAd.Instance.IsLoaded());
    }

    [Fact]
    public void ComingBackToTheGameEndsTheAdWithoutReward()
    {
        App app = TestGame.Start();
        Engine.Advance(0.5f);
        List<Result> results = new List<Result>();

        app.ADs.ReqestShowRewardVideo(results.Add);
        stepUntilPaused(app);
        Engine.ApplicationPause(true);
        Engine.ApplicationPause(false);
        Engine.Step();

        Assert.Equal(new[] { Result.CLOSED }, results);
        Assert.False(app.IsPaused);
    }

    [Fact]
    public void OfflineThePreloadIsRetriedEverySixSeconds()
    {
        try
        {
            offline(true);
            App app = TestGame.Start();
            Engine.Advance(12.5f);
            List<Result> results = new List<Result>();
            app.ADs.ReqestShowRewardVideo(results.Add);
            Engine.Advance(0.5f);
            Assert.Equal(new[] { Result.NOT_LOADED }, results);

            offline(false);
            Engine.Advance(4.5f);
            Assert.False(RewardBasedVideoAd.Instance.IsLoaded());
            Engine.Advance(1f);
            Assert.True(RewardBasedVideoAd.Instance.IsLoaded());
        }
        finally
        {
            offline(false);
        }
    }

    [Fact]
    public void ABannerTimesOutThenRetriesEveryFiveSecondsUntilLoaded()
    {
        TextWriter console = Console.Out;
        try
        {
            offline(true);
            App app = TestGame.Start();
            StringWriter output = captureOutput();
            ADServiceBanner banner = new ADServiceBanner();
            bool loaded = false;
            banner.OnLoadBanner.Subscribe(() => loaded = true);

            app.ADs.StartCoroutine(banner.Initialize());
            Engine.Advance(29f);
            Assert.Equal(1, count(output, "ad: banner failed"));
            Engine.Advance(6.5f);
            Assert.Equal(2, count(output, "ad: banner failed"));
            Engine.Advance(5f);
            Assert.Equal(3, count(output, "ad: banner failed"));

            offline(false);
            Engine.Advance(5f);
            Assert.True(loaded);
            Assert.False(new ADServiceInterstitial().Initialized);
        }
        finally
        {
            offline(false);
            Console.SetOut(console);
        }
    }

    [Fact]
    public void TheEndingPlaysItsCutsInOrderAndReturnsToTheWorld()
    {
        TextWriter console = Console.Out;
        try
        {
            App app = TestGame.Start();
            StringWriter output = captureOutput();
            Ending ending = Engine.LoadSceneObject<Ending>("Scene_Ending");
            EndingCut04 switchCut = Engine.LoadSceneObject<EndingCut04>("Cut04");
            ending.Cuts = new EndingCut[]
            {
                Engine.LoadSceneObject<EndingCut01>("Cut01"), Engine.LoadSceneObject<EndingCut02>("Cut02"),
                Engine.LoadSceneObject<EndingCut03>("Cut03"), switchCut,
                Engine.LoadSceneObject<EndingCut05>("Cut05"), Engine.LoadSceneObject<EndingCut06>("Cut06"),
            };
            // The ending runs on unscaled time.
            Time.timeScale = 0f;

            ending.Initialize();
            ending.PlayNextScene();
            Engine.Advance(40f);
            Assert.True(switchCut.gameObject.activeSelf);
            Assert.True(switchCut.BeastCreator.enabled);
            Engine.Click(switchCut.BeastCreator.gameObject, Vector2.zero);

            Engine.Advance(12f);
            Assert.Equal(0, UserProperty.ClearAllStage);
            Input.SetMouseButton(0, true);
            Engine.Step();
            Input.SetMouseButton(0, false);
            Assert.Equal(1, UserProperty.ClearAllStage);

            Engine.Advance(4f);
            Assert.True(ending == null);
            Assert.IsType<WorldPage>(app.CurrentPage);
            string[] sounds = { "Ending_01_BossDead", "Ending_BGM_02", "Ending_02_SwitchOff", "Ending_03_SwitchBeep", "Ending_04_SwitchMove",
                "Ending_05_SwitchCharging", "Ending_06_SwitchChargingFinish", "Ending_07_SwitchClick", "Ending_08_RobotPunch", "Ending_BGM_05" };
            string played = string.Join(",", output.ToString().Split('\n').Where(l => l.StartsWith("sound: Ending")).Select(l => l.Substring(7).Trim()));
            Assert.Equal(string.Join(",", sounds), played);
        }
        finally
        {
            Console.SetOut(console);
        }
    }
}
