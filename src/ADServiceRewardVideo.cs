using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// The rewarded video: holds the state of one ad from load to close; the bridge forwards the SDK's events here.
/// </summary>
public class ADServiceRewardVideo
{
    private ADServiceBridgeRewardVideo bridge;

    private bool isRewarded = false;
    private bool isClosed = false;
    private bool isReturnToGame = false;

    public void Initialize()
    {
        this.bridge = new ADServiceBridgeRewardVideo();
        this.bridge.Initialize(this);
    }

    public void RequestRewardVideo()
    {
        this.bridge.RequestLoadRewardVideo();
    }

    public void ReadyVideoTape()
    {
        this.isRewarded = false;
        this.isClosed = false;
        this.isReturnToGame = false;
    }

    public IEnumerator ShowRewardBasedAd(Action<ADServiceComponent.eRewardVideoResult> onComplete)
    {
        if (!this.bridge.IsLoaded())
        {
            onComplete(ADServiceComponent.eRewardVideoResult.NOT_LOADED);
            // Offline, ADService already retries until the network is back.
            if (PhoneInfo.IsEnableNetwork)
                App.Instance.ADs.PreorderRewardVideo(0.1f);
            yield break;
        }

        this.bridge.Show();

        // Some SDKs never send the close; coming back to the game ends the ad as well.
        while (!this.isClosed && !this.isReturnToGame)
        {
            yield return null;
        }

        onComplete(this.isRewarded ? ADServiceComponent.eRewardVideoResult.REWARDED : ADServiceComponent.eRewardVideoResult.CLOSED);
        App.Instance.ADs.PreorderRewardVideo(0.1f);
    }

    public void SetReturnToGame()
    {
        this.isReturnToGame = true;
    }

    public void OnLoadedRewardAD()
    {
        Debug.Log("reward video: loaded");
    }

    public void OnLoadFailRewardAD(string message)
    {
        Debug.Log("reward video: load failed, " + message);
    }

    public void OnOpenRewardAD()
    {
        App.Instance.ADs.SetGameStatePause();
    }

    public void OnStartRewardAD()
    {
        Debug.Log("reward video: started");
    }

    public void HandleRewardBasedAdComplete()
    {
        Debug.Log("reward video: completed");
    }

    public void HandleRewardBasedAdRewarded(string type, int amount)
    {
        this.isRewarded = true;
    }

    public void HandleRewardBasedAdClosed()
    {
        this.isClosed = true;
    }

    public void HandleRewardBasedLeaveApplication()
    {
        Debug.Log("reward video: left the application");
    }
}
