/*
 * Runs cloud backup and restore as coroutines that pause the game and raise an input blocker until
 * a result popup is closed. Both start the cloud service and wait half a second, then up to two
 * more seconds, for it to finish starting. Upload registers result callbacks before starting,
 * saves, pushes the save string, forces a sync and then waits for either callback. Download polls
 * for cloud data and then either cancels or loads the data and rebuilds the world.
 */
using System.Collections;
using UnityEngine;
using VoxelBusters.NativePlugins;

public class UICloudService : MonoBehaviour
{
    public void UploadCloudData()
    {
        StartCoroutine(uploadToCloudUserProperty());
    }

    public void DownloadCloudData()
    {
        StartCoroutine(downloadToCloudUserProperty());
    }

    /// <summary>
    /// Shorthand for the App.Instance singleton, so the calls below read as App.UI and App.Lang.
    /// </summary>
    private App App { get { return App.Instance; } }

    //---------------------------------------------------------------------------------
    // private
    //---------------------------------------------------------------------------------
    private IEnumerator uploadToCloudUserProperty()
    {
        App.RequestPauseGame();
        App.UI.CallBlocker(true);

        // Set by both the success callback and the error callback; the coroutine keeps the blocker
        // up until one of them has run.
        bool isFinished = false;

        App.CloudService.Initialize(null);
        App.CloudService.SetSynchroniseCallback(
            (isSuccess) =>
            {
                isFinished = true;

                if (isSuccess)
                {
                    App.UI.ShowOneButtonPopup(App.Lang.Word(82000921), App.Lang.Word(82000922), App.Lang.Word(10), () =>
                    {
                        // Paired with the increment below: the counter rises while the success
                        // popup is open and falls when its button is pressed.
                        App.RequestWaitBackkey -= 1;
                        App.RequestResumeGame();
                    }, false, 165, 105);
                    App.RequestWaitBackkey += 1;
                    App.UI.CallBlocker(false);
                }
                else
                {
                    App.UI.ShowOneButtonPopup(App.Lang.Word(82000930), App.Lang.Word(82000932), App.Lang.Word(10), () =>
                    {
                        App.RequestResumeGame();
                    }, false, 165, 105);
                }
            },
            (errorCode, msg) =>
            {
                isFinished = true;   

                // A server-side change and an initial sync change each get their own message; any
                // other reason shows a generic message with the service's text inserted.
                if (errorCode == eCloudDataStoreValueChangeReason.SERVER_CHANGE)
                {
                    App.UI.ShowOneButtonPopup(App.Lang.Word(82000930), App.Lang.Word(82000934), App.Lang.Word(10), () =>
                    {
                        App.RequestResumeGame();
                    }, false, 165, 105);
                }
                else if (errorCode == eCloudDataStoreValueChangeReason.INITIAL_SYNC_CHANGE)
                {
                    string profile = App.Lang.Word(82000940);
                    string content = App.Lang.Word(82000935);
                    content = string.Format(content, profile);
                    App.UI.ShowOneButtonPopup(App.Lang.Word(82000930), content, App.Lang.Word(10), () =>
                    {
                        App.RequestResumeGame();
                    }, false, 165, 105);
                }
                else
                {
                    App.UI.ShowOneButtonPopup(App.Lang.Word(82000930), string.Format(App.Lang.Word(82000936), msg), App.Lang.Word(10), () =>
                    {
                        App.RequestResumeGame();
                    }, false, 165, 115);
                }
            });

        yield return new WaitForSecondsRealtime(0.5f);

        // Waiting counts real time, not scaled time. If the service is still starting after two
        // seconds, IsInitialize decides, and false leads to the NO_INITIALIZED popup.
        var wait = 0f;
        while (App.CloudService.IsInitProcess && wait < 2f)
        {
            yield return null;
            wait += Time.unscaledDeltaTime;
        }

        if (App.CloudService.IsInitialize)
        {
            // The local save is written before the cloud string is built and pushed. The wait
            // below depends on the callbacks registered above to report the sync result.
            UserProperty.SaveData(true);
            string FullStringForCloud = UserProperty.GetSaveDataMetaForCloud();
            App.CloudService.SetDataToCloudServices(FullStringForCloud);
            App.CloudService.SynchroniseManually();

            while (!isFinished)
            {
                yield return null;
            }

            yield return new WaitForSecondsRealtime(0.5f);
            App.UI.DismissBlocker();
        }
        else
        {
            App.UI.ShowOneButtonPopup(App.Lang.Word(82000930), string.Format(App.Lang.Word(82000936), "NO_INITIALIZED"), App.Lang.Word(10), () =>
            {
                App.UI.DismissBlocker();
                App.RequestResumeGame();
            }, false, 165, 115);
        }

        
    }

    private IEnumerator downloadToCloudUserProperty()
    {
        App.RequestPauseGame();
        // Saving is turned off before anything else, and each cancel path below ends in
        // OnCancelCloudDownload.
        UserProperty.SetDisableSave();
        App.UI.CallBlocker(true);

        App.CloudService.Initialize(null);

        yield return new WaitForSecondsRealtime(0.5f);

        var wait = 0f;
        while (App.CloudService.IsInitProcess && wait < 2f)
        {
            yield return null;
            wait += Time.unscaledDeltaTime;
        }

        if (App.CloudService.IsInitialize)
        {
            var initString = "WaitForCloudData";
            var FullStringFromCloud = initString;

            var cloudDate = string.Empty;
            int tryCount = 0;
            // tryCount rises before its check, so at most six reads are made, each followed by a
            // one-second real-time wait; on the seventh pass the loop gives up with a popup and
            // ends the coroutine.
            while (string.IsNullOrEmpty(cloudDate))
            {
                tryCount++;

                if(tryCount >= 7)
                {
                    App.Instance.UI.ShowOneButtonPopup(App.Instance.Lang.Word(82000980), App.Instance.Lang.Word(82000982),
                    App.Instance.Lang.Word(10), () => //OK
                    {
                        App.UI.DismissBlocker();
                        UserProperty.OnCancelCloudDownload();
                    }, false, 165, 110);
                    yield break;
                }

                cloudDate = App.CloudService.ReadDataFromCloudServices();
                yield return new WaitForSecondsRealtime(1f);
            }

            // A literal "Empty" reply ends the restore through the same cancel call as the failure
            // paths, with its own message.
            if(cloudDate == "Empty")
            {
                App.Instance.UI.ShowOneButtonPopup(App.Instance.Lang.Word(82000980), App.Instance.Lang.Word(82000981), 
                    App.Instance.Lang.Word(10), () => //OK
                {
                    App.UI.DismissBlocker();
                    UserProperty.OnCancelCloudDownload();
                }, false, 160, 120);
            }
            else
            {
                yield return new WaitForSecondsRealtime(0.5f);
                FullStringFromCloud = cloudDate;

                // LoadUserPropertyFromCloud dismisses the blocker and resumes the game; the world
                // is then built anew on the restored state, as a fresh start on it would be.
                UserProperty.LoadUserPropertyFromCloud(FullStringFromCloud);
                Destroy(GameHost.Bind.gameObject);
                new WorldPage(App);
            }
        }
        else
        {
            App.UI.ShowOneButtonPopup(App.Lang.Word(82000980), string.Format(App.Lang.Word(82000936), "NO_INITIALIZED"), App.Lang.Word(10), () =>
            {
                App.UI.DismissBlocker();
                UserProperty.OnCancelCloudDownload();
            }, false, 165, 115);
        }
    }
}
