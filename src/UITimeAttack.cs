/*
 * Shows the time-attack state. Starting a record turns on the icon and elapsed-time text, stores
 * the stage range and sets IsRecording. Cancel and finish hide them, reset the range to 0 and
 * clear the flag, each with a splash from a UIStageSelectorPopup created in Initialize. Clicking
 * the icon opens a help popup showing the stored range.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class UITimeAttack : MonoBehaviour
{
    const int PER_HOUR = 3600;
    const string MINUTE_FORMAT = "{0:D2}:{1:D2}";

    public bool IsRecording { get; private set; }
    public Button TimeAttackIconBtn;
    public Text TimeAttackElapsedTime;

    UIStageSelectorPopup timeAttackAlertExecutor;

    public UIStageSelectorPopup TimeAttackAlertExecutor { get { return timeAttackAlertExecutor; } }

    long activeMinStage;
    public long ActiveMinStage { get { return activeMinStage; } }
    
    long activeMaxStage;
    public long ActiveMaxStage { get { return activeMaxStage; } }

    private void Awake()
    {
        Initialize();
    }

    public void Initialize()
    {
        timeAttackAlertExecutor = new UIStageSelectorPopup();
        var clickedEvent = new Button.ButtonClickedEvent();
        clickedEvent.AddListener(onClickTimeAttackIcon);
        // Assigns a new event instead of adding a listener, which replaces any listeners already
        // on the button, so repeated Initialize calls do not stack handlers.
        TimeAttackIconBtn.onClick = clickedEvent;
        setActiveIcon(false);
    }

    void onClickTimeAttackIcon()
    {
        TimeAttackAlertExecutor.ShowPopupRecordHelp(activeMinStage, activeMaxStage);
    }

    public void ShowRecordStartUI(long minStage, long maxStage)
    {
        setActiveIcon(true);
        setAcitveStageNumber(minStage, maxStage);
        TimeAttackAlertExecutor.ShowSplashOnStartRecord(minStage, maxStage);
        IsRecording = true;
    }
    
    public void ShowRecordCancelUI()
    {
        setActiveIcon(false);
        setAcitveStageNumber(0, 0);
        TimeAttackAlertExecutor.ShowSplashOnBreakRecord();
        IsRecording = false;
    }

    public void ShowRecordFinishUI(long minStage, long maxStage, double resultRecord)
    {
        setActiveIcon(false);
        TimeAttackAlertExecutor.ShowSplashOnFinishRecord(minStage, maxStage, resultRecord);
        setAcitveStageNumber(0, 0);
        IsRecording = false;
    }

    public void SetTimeAttackElapsedText(float fCurrent, float fElapsed)
    {
        fElapsed = Mathf.Floor(fElapsed);
        var elapsedTime = TimeSpan.FromSeconds(fElapsed);
        // Below an hour this prints minutes:seconds, e.g. 125.7 floors to 125 and prints 02:05. At
        // 3600 or more, TimeSpan.ToString adds the hours, e.g. 3725 gives 01:02:05.
        TimeAttackElapsedTime.text = fElapsed >= PER_HOUR ? elapsedTime.ToString() : string.Format(MINUTE_FORMAT, elapsedTime.Minutes, elapsedTime.Seconds);
    }

    void setActiveIcon(bool isActive)
    {
        GameObject targetObj = TimeAttackIconBtn.gameObject;
        
        // Returns early when the icon already matches, so the elapsed-time text is toggled only
        // together with a change to the icon.
        if(targetObj.activeSelf == isActive)
        {
            return;
        }

        targetObj.SetActive(isActive);
        targetObj = TimeAttackElapsedTime.gameObject;
        targetObj.SetActive(isActive);
    }

    void setAcitveStageNumber(long minStage, long maxStage)
    {
        activeMinStage = minStage;
        activeMaxStage = maxStage;
    }
}
