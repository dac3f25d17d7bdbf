/*
 * Exercises the game's UI end to end: the EU and Korean consent windows, the exit window, the
 * blocker, the back-key stack, popups, the splash, window fades, word lookup and sound. Tests
 * start the game through TestGame, act through press and tap, and move time with Engine.Advance.
 * GAME_LANGUAGE is cleared before and after each test so a Korean run does not carry into the
 * next. capture swaps Console.Out for a StringWriter to read what an action printed, such as a
 * link or a played sound.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using Xunit;

public class AppUITests : IDisposable
{
    /// <summary>
    /// xUnit builds a new instance for each test, so this constructor and Dispose clear
    /// GAME_LANGUAGE around every test; the Korean tests set it before TestGame.Start.
    /// </summary>
    public AppUITests()
    {
        Environment.SetEnvironmentVariable("GAME_LANGUAGE", null);
    }

    public void Dispose()
    {
        Environment.SetEnvironmentVariable("GAME_LANGUAGE", null);
    }

    static void press(KeyCode key)
    {
        // Both helpers run exactly one frame after the input, so anything that fades or waits
        // needs its own Engine.Advance.
        Input.PressKey(key);
        Engine.Step();
    }

    static void tap(Component target)
    {
        Engine.Click(target.gameObject, Vector2.zero);
        Engine.Step();
    }

    // A player who accepted the consent earlier: the game starts without it.
    static App startAccepted()
    {
        // The first Start uses its default save; the flag set next is kept by the second Start,
        // with freshSave: false, so the game returned opens without the consent window.
        TestGame.Start();
        PhoneInfo.IsEUAgreementAccepted = true;
        App app = TestGame.Start(freshSave: false);
        Engine.Advance(1f);
        return app;
    }

    static string capture(Action action)
    {
        TextWriter console = Console.Out;
        StringWriter output = new StringWriter();
        Console.SetOut(output);
        try
        {
            action();
        }
        finally
        {
            // Restored in finally so an assert failing inside action does not leave the console
            // pointing at output.
            Console.SetOut(console);
        }
        return output.ToString();
    }

    [Fact]
    public void EUConsentAgreeClosesItForGood()
    {
        App app = TestGame.Start();
        UIAgreementEU eu = app.AgreementEU;
        Assert.True(eu.gameObject.activeSelf);
        Assert.False(app.AgreementKR.gameObject.activeSelf);
        Engine.Advance(0.5f);

        tap(eu.Agree);
        Engine.Advance(0.5f);
        Assert.True(app.IsAgreedEU);
        Assert.True(PhoneInfo.IsEUAgreementAccepted);
        // The == check goes through UnityEngine.Object's equality, which reports a destroyed
        // object as null: agreeing destroys the window.
        Assert.True(eu == null);
        Assert.Empty(app.BackKeyExecute);

        app = TestGame.Start(freshSave: false);
        Assert.False(app.AgreementEU.gameObject.activeSelf);
    }

    [Fact]
    public void EUConsentQuitPath()
    {
        App app = TestGame.Start();
        UIAgreementEU eu = app.AgreementEU;
        Engine.Advance(0.5f);

        // The first Escape opens the quit alert; once it has faded in, a third Escape closes it
        // and brings back the agree window.
        press(KeyCode.Escape);
        Assert.True(eu.QuitAlertWindowObj.activeSelf);
        // The alert is still fading in: Escape does nothing.
        press(KeyCode.Escape);
        Engine.Advance(0.5f);
        Assert.True(eu.QuitAlertWindowObj.activeSelf);

        press(KeyCode.Escape);
        Engine.Advance(0.5f);
        Assert.False(eu.QuitAlertWindowObj.activeSelf);
        Assert.True(eu.AgreeWindowObj.activeSelf);

        // Close followed by QuitYes reaches the final window, which pauses the game with consent
        // still not given and ignores Escape.
        tap(eu.Close);
        Engine.Advance(0.5f);
        tap(eu.QuitYes);
        Engine.Advance(0.5f);
        Assert.True(eu.QuitFinalWindowObj.activeSelf);
        Assert.True(app.IsPaused);
        Assert.False(PhoneInfo.IsEUAgreementAccepted);
        press(KeyCode.Escape);
        Assert.True(eu.QuitFinalWindowObj.activeSelf);

        Assert.Contains("http", capture(() => tap(eu.QuitLearnMore)));
        tap(eu.QuitConfirm);
        Assert.True(Engine.Quitted);
    }

    [Fact]
    public void KRConsentNeedsBothTogglesAndEscapeGoesBehindTheExitWindow()
    {
        Environment.SetEnvironmentVariable("GAME_LANGUAGE", "Korean");
        App app = TestGame.Start();
        UIAgreementKR kr = app.AgreementKR;
        Assert.True(kr.gameObject.activeSelf);
        Assert.False(app.AgreementEU.gameObject.activeSelf);

        // Escape hides the Korean consent behind the exit window, a second Escape swaps them back,
        // and No on the exit window also returns to the consent.
        press(KeyCode.Escape);
        Assert.False(kr.WindowObj.activeSelf);
        Assert.True(app.UI.ExitWindow.gameObject.activeSelf);
        press(KeyCode.Escape);
        Assert.True(kr.WindowObj.activeSelf);
        Assert.False(app.UI.ExitWindow.gameObject.activeSelf);
        press(KeyCode.Escape);
        tap(app.UI.ExitWindow.No);
        Assert.True(kr.WindowObj.activeSelf);

        // AgreeFinal stays disabled and half transparent until both toggles are on: B alone leaves
        // alpha at 0.5, and adding A makes it 1 and enables the button.
        tap(kr.CheckToggleB);
        Assert.False(kr.AgreeFinal.enabled);
        Assert.Equal(0.5f, kr.AgreeFinal.image.color.a);
        tap(kr.CheckToggleA);
        Assert.True(kr.AgreeFinal.enabled);
        Assert.Equal(1f, kr.AgreeFinal.image.color.a);
        tap(kr.AgreeFinal);
        Assert.True(app.IsAgreedKR);
        Assert.True(PhoneInfo.IsKRAgreementAccepted);
        Assert.True(kr == null);

        app = TestGame.Start(freshSave: false);
        Assert.False(app.AgreementKR.gameObject.activeSelf);
    }

    [Fact]
    public void ExitWindowNoClosesItAloneAndYesQuits()
    {
        App app = startAccepted();
        app.UI.ShowGameExitWindow(() => { });
        app.BackKeyExecute.Push(() => { });
        tap(app.UI.ExitWindow.No);
        Assert.False(app.UI.ExitWindow.gameObject.activeSelf);
        Assert.Single(app.BackKeyExecute);

        app.UI.ShowGameExitWindow(() => { });
        tap(app.UI.ExitWindow.Yes);
        Assert.True(Engine.Quitted);
    }

    [Fact]
    public void BlockerShowsWithSpinningIndicatorAndHides()
    {
        App app = TestGame.Start();
        UIBlocker blocker = app.UI.Blocker;
        Assert.False(blocker.gameObject.activeSelf);

        app.UI.CallBlocker(true);
        Engine.Advance(0.1f);
        Assert.True(blocker.IsActive && blocker.gameObject.activeSelf);
        Assert.True(blocker.Indicator.gameObject.activeSelf);
        Assert.NotEqual(0f, blocker.Indicator.Indicator.localRotation.eulerAngles.z);

        app.UI.DismissBlocker();
        Assert.False(blocker.IsActive || blocker.gameObject.activeSelf);
        app.UI.CallBlocker(false);
        Assert.False(blocker.Indicator.gameObject.activeSelf);
    }

    [Fact]
    public void BackKeyRunsTheNewestHandlerUnlessAskedToWait()
    {
        App app = startAccepted();
        string ran = "";
        app.BackKeyExecute.Push(() => ran += "a");
        app.BackKeyExecute.Push(() => ran += "b");

        // With RequestWaitBackkey at 1, Escape runs nothing; at 0 it runs only the top handler,
        // "b", the last one pushed, and pops it, leaving "a".
        app.RequestWaitBackkey = 1;
        press(KeyCode.Escape);
        Assert.Equal("", ran);

        app.RequestWaitBackkey = 0;
        press(KeyCode.Escape);
        Assert.Equal("b", ran);
        Assert.Single(app.BackKeyExecute);
    }

    [Fact]
    public void PopupButtonsAndBackKeyRunTheirActionsOnce()
    {
        App app = startAccepted();
        UIPopupWindow popup = app.UI.PopupWindow;
        UIStageSelectorPopup stage = new UIStageSelectorPopup();
        int moved = 0;

        stage.ShowPopupStageMove(() => moved++, 601, 1200);
        Engine.Advance(0.2f);
        Assert.Equal("Move Stage", popup.Title.text);
        Assert.Contains("601 to 1200", popup.Content.text);
        Assert.Equal("Move", popup.RButtonText.text);
        Assert.False(popup.LButton.gameObject.activeSelf);
        Assert.Equal(new Vector2(165, 150), popup.Frame.sizeDelta);

        // Escape closes the popup without running its action and takes its back-key handler with
        // it.
        press(KeyCode.Escape);
        Assert.Equal(0, moved);
        Assert.False(popup.gameObject.activeSelf);
        Assert.Empty(app.BackKeyExecute);

        // A popup asked for while one is open waits for it.
        stage.ShowPopupStageMove(() => moved++, 601, 1200);
        stage.ShowPopupRecordHelp(1201, 1600);
        // Tapping Move runs the first popup's action; the queued Time Attack help then takes the
        // window with a single back-key handler, and its right button closes it.
        tap(popup.RButton);
        Assert.Equal(1, moved);
        Assert.Equal("Time Attack", popup.Title.text);
        Assert.Contains("1201 to 1600", popup.Content.text);
        Assert.Single(app.BackKeyExecute);
        tap(popup.RButton);
        Assert.False(popup.gameObject.activeSelf);
        Assert.Empty(app.BackKeyExecute);
    }

    [Fact]
    public void SplashShowsTheStageNumbersForAWhile()
    {
        App app = startAccepted();
        // 3.456 minutes print with two decimals as 3.46, and 2.1 s later the splash is gone.
        new UIStageSelectorPopup().ShowSplashOnFinishRecord(601, 1200, 3.456);
        Assert.True(app.UI.Splash.gameObject.activeSelf);
        Assert.Equal("Stages 601 to 1200 cleared in 3.46 min!", app.UI.Splash.text);
        Engine.Advance(2.1f);
        Assert.False(app.UI.Splash.gameObject.activeSelf);
    }

    [Fact]
    public void FadesRunInScaledOrUnscaledTime()
    {
        App app = startAccepted();
        GameObject window = new GameObject("Window");
        // With the game paused, the scaled-time fade-in has not finished after 0.5 s though the
        // window is already active, while the unscaled fade-out finishes and deactivates it within
        // the same 0.5 s.
        app.RequestPauseGame();
        bool done = false;
        app.UI.FadeInWindow(window, 16f, isUnscaleTime: false).Subscribe(_ => done = true);
        Engine.Advance(0.5f);
        Assert.False(done);
        Assert.True(window.activeSelf);

        app.UI.FadeOutWindow(window, 16f, isUnscaleTime: true).Subscribe(_ => done = true);
        Engine.Advance(0.5f);
        Assert.True(done);
        Assert.False(window.activeSelf);
    }

    [Fact]
    public void WordsFollowTheSystemLanguageAndUnitsShorten()
    {
        Environment.SetEnvironmentVariable("GAME_LANGUAGE", "Korean");
        App app = TestGame.Start();
        Assert.Equal("확인", app.Lang.Word(10));
        Assert.Equal("Time Attack", app.Lang.Word(91000000));

        // Values under 1000 stay as they are and larger ones shorten to one decimal with K or M:
        // 1500 gives 1.5K and 2500000 gives 2.5M.
        Assert.Equal("999", app.Lang.Unit(999));
        Assert.Equal("1.5K", app.Lang.Unit(1500));
        Assert.Equal("2.5M", app.Lang.Unit(2500000));
    }

    [Fact]
    public void StringControllerFillsTheWordWithItsValue()
    {
        TestGame.Start();
        UIStringController label = new GameObject("Label").AddComponent<UIStringController>();
        label.ForceInitialize();
        Text text = label.GetComponent<Text>();

        // 12345 prints with a thousands separator, and ShortValue turns the same value into 12.3K;
        // after ChangeStringID, the new word's placeholder takes "Rex".
        label.Value = 12345;
        Assert.Equal("12,345", text.text);
        label.ShortValue = true;
        Assert.Equal("12.3K", text.text);
        label.ChangeStringID(60000001);
        label.SetTextValue("Rex");
        Assert.Equal("Mutate Rex?", text.text);
    }

    [Fact]
    public void SoundPlaysByClipNameUnlessMuted()
    {
        App app = TestGame.Start();
        SoundChannel fx = app.Sound.Fx;
        Assert.Contains("sound: Lobby_TurnOn", capture(() => fx.Play(eSFXType.UI, "Lobby_TurnOn")));
        fx.Mute = true;
        Assert.DoesNotContain("sound:", capture(() => fx.Play(eSFXType.UI, "Lobby_TurnOn")));

        SoundChannel bgm = app.Sound.Bgm;
        bgm.Change("Title", 0, true);
        // Pause(1f) lets the music run on for a while: it is still playing at 0.5 s and stopped at
        // 1.1 s, with the volume back at UserProperty.BGM.
        bgm.Pause(1f);
        Engine.Advance(0.5f);
        Assert.True(bgm.Source.isPlaying);
        Engine.Advance(0.6f);
        Assert.False(bgm.Source.isPlaying);
        Assert.Equal(UserProperty.BGM, bgm.Volumn);
    }

    [Fact]
    public void ApplyColorAndCountryInfo()
    {
        TestGame.Start();
        UIApplyColor apply = new GameObject("Apply").AddComponent<UIApplyColor>();
        apply.Target = new GameObject("Target").AddComponent<Image>();
        apply.ApplyColor = new Color(1, 0, 0, 1);
        apply.SendMessage("ChangeColor");
        Assert.Equal(new Color(1, 0, 0, 1), apply.Target.color);

        Environment.SetEnvironmentVariable("GAME_LANGUAGE", "Korean");
        // GAME_LANGUAGE is set before the object loads, and one frame runs, so its Korean texts
        // are in place when read.
        UIChangeInfoByCountry info = Engine.LoadSceneObject<UIChangeInfoByCountry>("Info");
        Engine.Step();
        Assert.StartsWith("구매 후 7일", info.InfoText.text);
        Assert.Equal("상세정보", info.InfoBttnText.text);
        Assert.Contains("refund_kr", capture(() => tap(info.InfoButton)));
    }
}
