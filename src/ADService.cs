/*
 * Runs rewarded-video ads for the game. InitializeRewardVideo, when enabled, sets up the reward
 * video service and schedules a first load. While there is no network, the load is retried every 6
 * seconds. ReqestShowRewardVideo plays one video at a time through the PlayRewardVideo coroutine.
 * The isProcessAD flag is shared between that path and OnApplicationPause, so a return to the app
 * during a video is passed on to the reward video service.
 */
using System;
using System.Collections;
using UnityEngine;

public class ADService : MonoBehaviour
{
    //광고 처리(보상형 비디오)의 processing lock 변수.
    private bool isProcessAD = false;

    ADServiceRewardVideo rewardVideoService = new ADServiceRewardVideo();
    ADServiceProjectSetting config = new ADServiceProjectSetting();

    public string AppID { get { return ADServiceProjectSetting.APP_ID; } }
    public string BannerID { get { return ADServiceProjectSetting.BANNER_ID; } }
    public string InterstitialID { get { return ADServiceProjectSetting.INTERSTITIAL_ID; } }
    public string RewardVideoID { get { return ADServiceProjectSetting.REWARDVIDEO_ID; } }

    public void InitializeRewardVideo()
    {
        if (this.config.ENABLE_REWARDVIDEO)
        {
            this.rewardVideoService.Initialize();
            PreorderRewardVideo(0.1f);
        }
    }
    public void ReqestShowRewardVideo(Action<ADServiceComponent.eRewardVideoResult> onComplete)
    {

        // A second request while a video is in progress is dropped without calling onComplete, so
        // that caller never gets a result.
        if (isProcessAD) return; 

            isProcessAD = true;
        this.rewardVideoService.ReadyVideoTape();
        StartCoroutine(this.PlayRewardVideo(onComplete));
    }

    public IEnumerator PlayRewardVideo(Action<ADServiceComponent.eRewardVideoResult> onComplete)
    {
        yield return this.rewardVideoService.ShowRewardBasedAd(onComplete);
        // The game resumes and the lock clears only after ShowRewardBasedAd's enumerator ends;
        // until then every later show request is dropped.
        this.SetGameStateResume();

        isProcessAD = false;
    }

    public void PreorderRewardVideo(float delay)
    {
        // Invoke finds RequestRewardVideo by its name string, so renaming that method stops the
        // scheduled load.
        this.Invoke("RequestRewardVideo", delay);
    }
    void RequestRewardVideo()
    {
        if (PhoneInfo.IsEnableNetwork)
        {
            this.rewardVideoService.RequestRewardVideo();
        }
        else
        {
            // With no network the load is scheduled again after 6 seconds, repeating until the
            // network is back.
            this.PreorderRewardVideo(6);
        }
    }

    void OnApplicationPause(bool pauseStatus)
    {
        if (pauseStatus)
        {
            // 게임이 Pause상태
        }
        else
        {
            // 게임을 다시 시작한 상태
            if (this.isProcessAD)
            {
                this.rewardVideoService.SetReturnToGame();
            }
        }
    }

    public void SetGameStatePause()
    {
        App.Instance.Sound.Fx.Volumn = 0.0f;
        App.Instance.Sound.Bgm.Volumn = 0.0f;
        App.Instance.RequestPauseGame();
    }

    public void SetGameStateResume()
    {
        App.Instance.RequestResumeGame();
        // Resume restores the user's saved volume settings, not whatever values were set before
        // SetGameStatePause zeroed them.
        App.Instance.Sound.Fx.Volumn = UserProperty.SFX;
        App.Instance.Sound.Bgm.Volumn = UserProperty.BGM;
    }
}
