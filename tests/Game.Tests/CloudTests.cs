/*
 * Tests cloud backup and restore through the cloud option popup. Each test drives the popup by
 * pressing its buttons and advancing engine time, then checks saved properties, pause state, the
 * blocker and popup texts. xUnit makes a new instance for every test, so each test starts a world
 * of its own from the field initializer. Offline sets an environment variable that makes the cloud
 * calls fail, and Dispose clears it so an offline test does not spill into the next one.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using VoxelBusters.NativePlugins;
using Xunit;

public class CloudTests : IDisposable
{
    App app = TestGame.StartWorld();
    UIOptionCloudPopup options = new UIOptionCloudPopup();

    public void Dispose()
    {
        // Runs after every test, including one that fails while offline.
        Offline(false);
    }

    /// <summary>
    /// Wraps the click in two 0.1 second advances of engine time, so whatever the click starts has
    /// time to run before the next check.
    /// </summary>
    static void press(Button button)
    {
        Engine.Advance(0.1f);
        Engine.Click(button.gameObject, Vector2.zero);
        Engine.Advance(0.1f);
    }

    /// <summary>
    /// The counts the tests pass match the confirm pages of each flow: two for upload and three for
    /// download.
    /// </summary>
    void confirm(int times)
    {
        for (int i = 0; i < times; i++)
            press(app.UI.PopupWindow.RButton);
    }

    internal static void Offline(bool off)
    {
        // Passing null deletes the variable instead of setting it to an empty value.
        Environment.SetEnvironmentVariable("GAME_OFFLINE", off ? "1" : null);
    }

    [Fact]
    public void BackupThenRestoreGivesTheBackedUpState()
    {
        UserProperty.Gold.Value = 1234;
        UserProperty.Candy.Value = 56;
        UserProperty.MaxClearStage.Value = 7;
        UserProperty.AddBeast(1000020);
        // Counted after the added beast, so the restore is checked against the backed-up count.
        int beasts = UserProperty.Beasts.Count;

        options.ShowPopupFirstCloudUpload();
        confirm(2);
        Assert.True(app.IsPaused);
        Engine.Advance(1.5f);
        Assert.Equal(app.Lang.Word(82000921), app.UI.PopupWindow.Title.text);
        confirm(1);
        Assert.False(app.IsPaused);
        // The wait for the back key must be reset once the result popup is closed.
        Assert.Equal(0, app.RequestWaitBackkey);

        // Everything is changed and saved after the backup, so only a real restore can bring the
        // old values back.
        UserProperty.Gold.Value = 1;
        UserProperty.Candy.Value = 2;
        UserProperty.MaxClearStage.Value = 3;
        UserProperty.AddBeast(1000010);
        UserProperty.SaveData(true);

        options.ShowPopupFirstCloudDownload();
        confirm(3);
        Assert.True(app.IsPaused);
        Engine.Advance(3f);

        Assert.Equal(1234, UserProperty.Gold.Value);
        Assert.Equal(56, UserProperty.Candy.Value);
        Assert.Equal(7, UserProperty.MaxClearStage.Value);
        Assert.Equal(beasts, UserProperty.Beasts.Count);
        Assert.False(app.IsPaused);
        // The lobby is built anew on the restored beasts.
        Assert.Equal(UserProperty.Beasts, GameHost.LobbyRuler.GetComponentsInChildren<BeastSpirit>(true).Select(b => b.SelfData));

        // Restarting from the save shows that the restore was also written to disk.
        TestGame.Start(freshSave: false);
        Assert.Equal(1234, UserProperty.Gold.Value);
    }

    [Fact]
    public void RestoreWithoutBackupSaysEmpty()
    {
        options.ShowPopupFirstCloudDownload();
        confirm(3);
        Engine.Advance(3f);
        Assert.Equal(app.Lang.Word(82000981), app.UI.PopupWindow.Content.text);
        confirm(1);
        Assert.False(app.IsPaused);
        Assert.False(app.UI.Blocker.IsActive);

        // A save made after the empty restore still survives a restart, so the empty restore left
        // local data alone.
        UserProperty.Gold.Value = 77;
        UserProperty.SaveData(true);
        TestGame.Start(freshSave: false);
        Assert.Equal(77, UserProperty.Gold.Value);
    }

    [Fact]
    public void BackupFailsOfflineOrOnAFailedSync()
    {
        // Offline before the popup opens, so the cloud is never reached and the error names the
        // missing initialisation.
        Offline(true);
        options.ShowPopupFirstCloudUpload();
        confirm(2);
        Engine.Advance(3f);
        Assert.Contains("NO_INITIALIZED", app.UI.PopupWindow.Content.text);
        confirm(1);
        Assert.False(app.IsPaused);

        // The network drops after the store is reached, before the upload.
        Offline(false);
        options.ShowPopupFirstCloudUpload();
        confirm(2);
        // Cut after the confirms but before time advances, so the upload step is the part that
        // fails.
        Offline(true);
        Engine.Advance(1.5f);
        Assert.Equal(app.Lang.Word(82000932), app.UI.PopupWindow.Content.text);
        Assert.False(app.UI.Blocker.IsActive);
        confirm(1);
        Assert.False(app.IsPaused);
        // No file may be left at the server path after the failed upload.
        Assert.False(System.IO.File.Exists(CloudServices.ServerPath));
    }

    [Fact]
    public void CloseOrEscapeOnlyDismissesTheBlocker()
    {
        // Agreement is accepted first; the lobby test also sets IsAgreedEU before it relies on
        // Escape.
        press(app.AgreementEU.Agree);

        options.ShowPopupFirstCloudUpload();
        press(app.UI.PopupWindow.LButton);
        Assert.False(app.UI.Blocker.IsActive);
        Assert.False(app.UI.PopupWindow.gameObject.activeSelf);

        options.ShowPopupFirstCloudDownload();
        confirm(1);
        // Escape comes while the download flow waits on its next page, and it must close the flow
        // without leaving the game paused.
        Input.PressKey(KeyCode.Escape);
        Engine.Advance(3f);
        Assert.False(app.UI.Blocker.IsActive);
        Assert.False(app.UI.PopupWindow.gameObject.activeSelf);
        Assert.False(app.IsPaused);
    }
}
