/*
 * Adapts the Google Mobile Ads rewarded video singleton to ADServiceRewardVideo. Initialize stores
 * the owner, initializes the SDK with the app ID and subscribes to each ad event. Each handler
 * then passes its event straight to one owner method. Initialize must run before
 * RequestLoadRewardVideo, IsLoaded or Show, because they use the ad instance it sets.
 */
using System;
using UnityEngine;
using GoogleMobileAds.Api;

public class ADServiceBridgeRewardVideo
{
    private RewardBasedVideoAd rewardBasedAd;
    private ADServiceRewardVideo owner;

    public void Initialize(ADServiceRewardVideo _owner)
    {
        this.owner = _owner;

        // The app ID is read through App.Instance.ADs, so the App must already hold its ADService
        // when this runs.
        MobileAds.Initialize(App.Instance.ADs.AppID);

        this.rewardBasedAd = RewardBasedVideoAd.Instance;


        // video 로딩시
        rewardBasedAd.OnAdLoaded += this.HandleRewardBasedVideoLoaded;
        // video 로딩 실패시
        rewardBasedAd.OnAdFailedToLoad += this.HandleRewardBasedVideoFailedToLoad;
        // 오픈 시작시
        rewardBasedAd.OnAdOpening += this.HandleRewardBasedVideoOpened;
        // 오픈 시작시2
        rewardBasedAd.OnAdStarted += this.HandleRewardBasedVideoStarted;
        // 오픈 완료시
        rewardBasedAd.OnAdCompleted += this.HandleRewardBasedVideoCompleted;
        // 보상 완료시
        rewardBasedAd.OnAdRewarded += this.HandleRewardBasedVideoRewarded;
        // 종료시
        rewardBasedAd.OnAdClosed += this.HandleRewardBasedVideoClosed;
        // 앱 떠남
        rewardBasedAd.OnAdLeavingApplication += this.HandleRewardBasedVideoLeftApplication;
    }
    public void RequestLoadRewardVideo()
    {
        AdRequest request = new AdRequest.Builder()
            .AddTestDevice("TEST_DEVICE_ID")
            .Build();
        // The ad unit ID is given with each load request, not when the instance is obtained.
        rewardBasedAd.LoadAd(request, App.Instance.ADs.RewardVideoID);
    }
    public bool IsLoaded()
    {
        // The SDK instance answers this itself, so callers can check it before calling Show.
        return this.rewardBasedAd.IsLoaded();
    }
    public void Show()
    {
        this.rewardBasedAd.Show();
    }

    // 비디오가 로딩 되면
    public void HandleRewardBasedVideoLoaded(object sender, EventArgs args)
    {
        this.owner.OnLoadedRewardAD();
    }

    // 비디오 로딩 실패 하면
    public void HandleRewardBasedVideoFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        this.owner.OnLoadFailRewardAD(args.Message);
    }

    // 비디오 오픈 하면
    public void HandleRewardBasedVideoOpened(object sender, EventArgs args)
    {
        this.owner.OnOpenRewardAD();
    }

    // 비디오 오픈 시작 하면
    public void HandleRewardBasedVideoStarted(object sender, EventArgs args)
    {
        this.owner.OnStartRewardAD();
    }

    // 비디오 완료 하면
    public void HandleRewardBasedVideoCompleted(object sender, EventArgs args)
    {
        this.owner.HandleRewardBasedAdComplete();
    }

    // 비디오 팔로잉 완료 하면 [ 보상 지급 ]
    public void HandleRewardBasedVideoRewarded(object sender, Reward args)
    {
        string type = args.Type;
        // The SDK gives the amount as a double; the cast truncates it, so 2.9 becomes 2 before it
        // reaches the owner.
        int amount = (int)args.Amount;
        this.owner.HandleRewardBasedAdRewarded(type, amount);
    }

    // 비디오 종료시
    public void HandleRewardBasedVideoClosed(object sender, EventArgs args)
    {
        this.owner.HandleRewardBasedAdClosed();
    }

    // 비디오 다른창으로 이동 하면
    public void HandleRewardBasedVideoLeftApplication(object sender, EventArgs args)
    {
        this.owner.HandleRewardBasedLeaveApplication();
    }
}
