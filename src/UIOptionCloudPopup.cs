/*
 * Walks the player through confirmation popups before a cloud backup or restore: two steps for
 * upload and three for download. Each step raises the blocker and builds a two-button window. Its
 * left button and the back key only dismiss the blocker, while its right button dismisses it and
 * opens the next step. The last step's right button hands off to the lobby's cloud executer
 * without dismissing.
 */
using UnityEngine;

public class UIOptionCloudPopup
{
    private App App { get { return App.Instance; } }
    public void ShowPopupFirstCloudUpload()
    {
        // The blocker is raised with false here, while the cloud coroutines use true; every close
        // or advance path calls DismissBlocker to match it, except the final hand-off.
        App.UI.CallBlocker(false);

        string profile = App.Lang.Word(82000940);
        string content = App.Lang.Word(82000911);
        // The profile word fills the placeholder in the content text before the window is built.
        content = string.Format(content, profile);
        var upload = new UIWindowInfo() { Title = App.Lang.Word(82000910), Content = content };
        upload.UseMargin = false;
        upload.MBActive = false;
        upload.LBActive = true;
        upload.LBttnText = App.Lang.Word(13); //닫기
        upload.LBttnAction = () =>
        {
            App.UI.DismissBlocker();
        };
        upload.RBActive = true;
        upload.RBttnText = App.Lang.Word(82000910); //백업
        upload.RBttnAction = () =>
        {
            App.UI.DismissBlocker();
            ShowPopupSecondCloudUpload();
        };
        upload.WidthSize = 155;
        upload.HeightSize = 120;

        // The back key reuses the close action, so backing out never advances to the next step.
        upload.BackAction = () =>
        {
            upload.LBttnAction.Invoke();
        };

        App.UI.ShowPopupWindow(upload);
    }

    private void ShowPopupSecondCloudUpload()
    {
        App.UI.CallBlocker(false);

        var upload = new UIWindowInfo() { Title = App.Lang.Word(82000912), Content = App.Lang.Word(82000913) };
        upload.UseMargin = false;
        upload.MBActive = false;
        upload.LBActive = true;
        upload.LBttnText = App.Lang.Word(13); //닫기
        upload.LBttnAction = () =>
        {
            App.UI.DismissBlocker();
        };
        upload.RBActive = true;
        upload.RBttnText = App.Lang.Word(82000914); //백업
        upload.RBttnAction = () =>
        {
            // There is no DismissBlocker here, because the upload coroutine raises its own blocker
            // and dismisses it once the sync ends.
            GameHost.Bind.Lobby.CloudExecuter.UploadCloudData();
        };
        upload.WidthSize = 170;
        upload.HeightSize = 135;

        upload.BackAction = () =>
        {
            upload.LBttnAction.Invoke();
        };

        App.UI.ShowPopupWindow(upload);
    }

    public void ShowPopupFirstCloudDownload()
    {
        App.UI.CallBlocker(false);
        string profile = App.Lang.Word(82000940);
        string content = App.Lang.Word(82000961);
        content = string.Format(content, profile);
        var download = new UIWindowInfo() { Title = App.Lang.Word(82000960), Content = content };
        download.UseMargin = false;
        download.MBActive = false;
        download.LBActive = true;
        download.LBttnText = App.Lang.Word(13); //닫기
        download.LBttnAction = () =>
        {
            App.UI.DismissBlocker();
        };
        download.RBActive = true;
        download.RBttnText = App.Lang.Word(82000960); //복원
        download.RBttnAction = () =>
        {
            // Confirming leads to a second restore warning and then a third before anything is
            // downloaded.
            App.UI.DismissBlocker();
            ShowPopupSecondCloudDownload();
        };
        download.WidthSize = 170;
        download.HeightSize = 130;

        download.BackAction = () =>
        {
            download.LBttnAction.Invoke();
        };

        App.UI.ShowPopupWindow(download);
    }

    private void ShowPopupSecondCloudDownload()
    {
        App.UI.CallBlocker(false);
        var download = new UIWindowInfo() { Title = App.Lang.Word(82000962), Content = App.Lang.Word(82000963) };
        download.UseMargin = false;
        download.MBActive = false;
        download.LBActive = true;
        download.LBttnText = App.Lang.Word(13); //닫기
        download.LBttnAction = () =>
        {
            App.UI.DismissBlocker();
        };
        download.RBActive = true;
        download.RBttnText = App.Lang.Word(82000964); //복원
        download.RBttnAction = () =>
        {
            App.UI.DismissBlocker();
            ShowPopupThirdCloudDownload();
        };
        download.WidthSize = 165;
        download.HeightSize = 110;

        download.BackAction = () =>
        {
            download.LBttnAction.Invoke();
        };

        App.UI.ShowPopupWindow(download);
    }

    private void ShowPopupThirdCloudDownload()
    {
        App.UI.CallBlocker(false);
        var download = new UIWindowInfo() { Title = App.Lang.Word(82000965), Content = App.Lang.Word(82000966) };
        download.UseMargin = false;
        download.MBActive = false;
        download.LBActive = true;
        download.LBttnText = App.Lang.Word(13); //닫기
        download.LBttnAction = () =>
        {
            App.UI.DismissBlocker();
        };
        download.RBActive = true;
        download.RBttnText = App.Lang.Word(82000967); //복원
        download.RBttnAction = () =>
        {
            // The final confirmation starts the restore, whose coroutine pauses the game, turns
            // off saving and may rebuild the world.
            GameHost.Bind.Lobby.CloudExecuter.DownloadCloudData();
        };
        download.WidthSize = 170;
        download.HeightSize = 150;

        download.BackAction = () =>
        {
            download.LBttnAction.Invoke();
        };

        App.UI.ShowPopupWindow(download);
    }
}
