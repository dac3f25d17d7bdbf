using System;
using VoxelBusters.NativePlugins;

/// <summary>
/// The player's backup in the platform's cloud key-value store, kept under one key.
/// </summary>
public class CloudService
{
    private const string saveKey = "UserProperty";

    private CloudServices cloud = NPBinding.CloudServices;
    private Action<bool> onInitialize;
    private Action<bool> onSync;
    private Action<eCloudDataStoreValueChangeReason, string> onChange;
    private string cloudData = string.Empty;

    public bool IsInitProcess { get; private set; }
    public bool IsInitialize { get; private set; }

    public CloudService()
    {
        this.cloud.KeyValueStoreDidInitialiseEvent += this.onInitialised;
        this.cloud.KeyValueStoreDidSynchroniseEvent += (success) =>
        {
            if (this.onSync != null)
                this.onSync(success);
        };
        this.cloud.KeyValueStoreDidChangeExternallyEvent += (reason, keys) =>
        {
            if (this.onChange != null)
                this.onChange(reason, string.Join(", ", keys));
        };
    }

    // Each call reads the store anew, so a restore gets the server's latest backup.
    public void Initialize(Action<bool> onInitialize)
    {
        this.onInitialize = onInitialize;
        this.cloudData = string.Empty;
        this.IsInitProcess = true;
        this.cloud.Initialise();
    }

    public void SetSynchroniseCallback(Action<bool> onSync, Action<eCloudDataStoreValueChangeReason, string> onChange)
    {
        this.onSync = onSync;
        this.onChange = onChange;
    }

    public void SetDataToCloudServices(string data)
    {
        this.cloud.SetString(saveKey, data);
    }

    public void SynchroniseManually()
    {
        this.cloud.Synchronise();
    }

    /// <summary>
    /// The backup as read at the last initialisation: "Empty" when there is none, empty while not read yet.
    /// </summary>
    public string ReadDataFromCloudServices()
    {
        return this.cloudData;
    }

    void onInitialised(bool success)
    {
        this.IsInitProcess = false;
        this.IsInitialize = success;
        if (success)
            this.cloudData = this.cloud.GetString(saveKey) ?? "Empty";
        if (this.onInitialize != null)
            this.onInitialize(success);
    }
}
