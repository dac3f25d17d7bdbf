/*
 * Builds the time-attack popups and splash messages. Each method looks up its text by ID through
 * App.Instance.Lang, formats the stage range into it and passes a UIWindowInfo or a string to
 * App.Instance.UI. The popups use fixed sizes and show only the buttons they enable.
 */
using System;

public class UIStageSelectorPopup
{
    public void ShowPopupRecordHelp(long minStage, long maxStage)
    {
        UIWindowInfo popupInfo = new UIWindowInfo();
        popupInfo.Title = App.Instance.Lang.Word(91000000);
        popupInfo.Content = string.Format(App.Instance.Lang.Word(91000001), minStage, maxStage);
        popupInfo.UseMargin = false;
        popupInfo.LBActive = false;
        popupInfo.MBActive = false;
        popupInfo.RBActive = true;
        popupInfo.RBttnText = App.Instance.Lang.Word(13);
        // An empty action, so both the right button and back run no code of their own.
        popupInfo.RBttnAction = () => { };
        popupInfo.WidthSize = 165;
        popupInfo.HeightSize = 135;
        popupInfo.BackAction = () =>
        {
            popupInfo.RBttnAction.Invoke();
        };
        App.Instance.UI.ShowPopupWindow(popupInfo);
    }

    public void ShowPopupStageMove(Action moveStage, long minStage, long maxStage)
    {
        UIWindowInfo popupInfo = new UIWindowInfo();
        popupInfo.Title = App.Instance.Lang.Word(91000010);
        popupInfo.Content = string.Format(App.Instance.Lang.Word(91000011), minStage, maxStage);
        popupInfo.UseMargin = false;
        popupInfo.LBActive = false;
        popupInfo.MBActive = true;
        popupInfo.MBttnText = App.Instance.Lang.Word(13);
        popupInfo.MBttnAction = () => { };
        popupInfo.RBActive = true;
        popupInfo.RBttnText = App.Instance.Lang.Word(91000012);
        // Only this button runs the caller's moveStage. The middle button and back run the empty
        // middle action, so cancelling leaves the stage unchanged.
        popupInfo.RBttnAction = () =>
        {
            moveStage();
        };
        popupInfo.WidthSize = 165;
        popupInfo.HeightSize = 150;
        popupInfo.BackAction = () =>
        {
            popupInfo.MBttnAction.Invoke();
        };
        App.Instance.UI.ShowPopupWindow(popupInfo);
    }

    public void ShowSplashOnStartRecord(long minStage, long maxStage)
    {
        string content = string.Format(App.Instance.Lang.Word(91000020), minStage, maxStage);
        App.Instance.UI.ShowSplash(content);
    }

    public void ShowSplashOnBreakRecord()
    {
        string content = App.Instance.Lang.Word(91000021);
        App.Instance.UI.ShowSplash(content);
    }

    public void ShowSplashOnFinishRecord(long minStage, long maxStage, double recordMin)
    {
        // Rounds to two decimals, e.g. 3.456 becomes "3.46". That string goes into the record
        // text, which is then placed in the finish message after the stage range.
        string recordMinStr = string.Format("{0:0.00}", recordMin);
        string recordString = string.Format(App.Instance.Lang.Word(90000013), recordMinStr);
        string content = string.Format(App.Instance.Lang.Word(91000022), minStage, maxStage, recordString);
        App.Instance.UI.ShowSplash(content);
    }
}
