/*
 * Runs the title screen. Once the Scene_Title asset loads, bindMainGUI sets up the UI behind a
 * dark mask, takes a single start-button click and begins game setup. gameInfoInit sends an
 * analytics event and initializes the game service. LetsGameBegin then starts the intro, which
 * waits for user data loading before showing the title, music and start button. Pressing start
 * unloads the scene and only then creates WorldPage. Every subscription is disposed along with the
 * page.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UniRx;

using Unity = UnityEngine;
using Allanex.Service;

public class TitlePage : App.Page
{
    protected Scene_Title bind;
    private SceneAsset<Scene_Title> mainAsset = new SceneAsset<Scene_Title>("Scene_Title");
    public TitlePage(App app) : base(app)
    {
        // bind stays null until the asset has loaded, so no code may use it before bindMainGUI
        // runs.
        this.mainAsset.GetLoadObservable().DoOnCompleted(bindMainGUI).Subscribe();
    }
    void bindMainGUI()
    {
        this.bind = this.mainAsset.Bind;

        this.bind.UICanvas.worldCamera = this.App.LobbyCamera;
        this.App.UI.SetUIRatio();
        this.bind.UIBounds.SetUISafeArea();
        this.bind.StartButton.gameObject.SetActive(false);
        this.bind.CopyRight.SetActive(false);
        this.bind.InitGO.SetActive(true);
        this.bind.BlackMask.color = new Unity.Color(0.05f, 0.05f, 0.05f, 1);
        this.bind.BlackMask.gameObject.SetActive(true);
        this.App.UI.ClearBlackOutScreen();

        // First() accepts only one click, so a double tap cannot unload the scene or create
        // WorldPage twice.
        IDisposable disposableStart = this.bind.StartButton.OnClickAsObservable().First()
            .Subscribe(_ =>
            {
                // Fx is unmuted just long enough to call Play for the start sound, then muted
                // again.
                App.Instance.Sound.Fx.Mute = false;
                this.App.Sound.Fx.Play(eSFXType.UI, "Title_Start");
                App.Instance.Sound.Fx.Mute = true;
                this.App.Sound.Bgm.Pause(0);
                this.mainAsset.GetUnloadObservable()
                    .DoOnCompleted(() =>
                    {
                        // WorldPage is created only after the unload completes, so the two scenes
                        // are never built at once.
                        new WorldPage(this.App);
                    })
                    .Subscribe();
            });
        this.OnDisposed.SubscribeOnce(disposableStart.Dispose);

        IDisposable disposable = Observable.FromCoroutine(this.gameInfoInit).Subscribe();
        this.OnDisposed.SubscribeOnce(disposable.Dispose);
    }
    IEnumerator gameInfoInit()
    {
        // The first yield puts the setup off by one frame after the subscription.
        yield return null;

        // Social Analytics
        AppsFlyerAnalytics analytics = App.Instance.Analytics;
        analytics.SendGameRePlayIntervalTimeEvent();

        // Game Service Init
        GameService gameService = App.Instance.GameService;
        gameService.Initialize();

        this.LetsGameBegin();
    }
    protected virtual void LetsGameBegin()
    {
        this.App.CurrentScene = eScene.Title;
        this.App.RequestWaitBackkey = 0;
        this.App.LoadingCurtain.Process = 1.0f;

        IDisposable disposable = Observable.FromCoroutine(this.StartIntroAnimation).Subscribe();
        this.OnDisposed.SubscribeOnce(disposable.Dispose);
    }
    IEnumerator StartIntroAnimation()
    {
        // The check runs once per frame; if user loading never finishes, the intro and start
        // button never appear.
        while (UserProperty.IsLoadProcessFinished == false)
            yield return null;

        yield return new WaitForSecondsRealtime(0.25f);

        // 초기화 끝나면 로딩화면 닫기
        this.bind.InitGO.SetActive(false);

        yield return new WaitForSecondsRealtime(0.1f);

        this.bind.BlackMask.gameObject.SetActive(false);
        this.bind.IntroAni.SetBool("StartIntro", true);
        this.App.Sound.Bgm.Change("Title", 0, true);

        yield return new WaitForSecondsRealtime(0.25f);
        if (UserProperty.Tutorial >= 2000)
            this.bind.StartButton.gameObject.SetActive(true);

        yield return new WaitForSecondsRealtime(2.4f);

        this.bind.CopyRight.SetActive(true);

        yield return new WaitForSecondsRealtime(1.5f);
        this.bind.StartButton.gameObject.SetActive(true);

        App.Instance.Analytics.SendEvent(eAnalyticsEventType.Title_Page);

    }
    public override void OnApplicationWakeUp()
    {
    }
    public override void OnApplicationFocusOut()
    {
    }
}

/// <summary>
/// Neither subclass adds anything to TitlePage's behaviour.
/// </summary>
public class TitlePage_Mobile : TitlePage
{
    public TitlePage_Mobile(App app) : base(app)
    {
    }
}

public class TitlePage_Unity : TitlePage
{
    public TitlePage_Unity(App app) : base(app)
    {
    }
}
