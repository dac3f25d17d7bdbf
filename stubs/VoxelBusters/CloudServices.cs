// Stands in for VoxelBusters Native Plugins' cloud key-value store (NPBinding.CloudServices); a JSON file under persistentDataPath plays the cloud server.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using UniRx;
using UnityEngine;

namespace VoxelBusters.NativePlugins
{
    public enum eCloudDataStoreValueChangeReason
    {
        SERVER_CHANGE,
        INITIAL_SYNC_CHANGE
    }

    public static class NPBinding
    {
        private static CloudServices cloudServices;
        private static int epoch;

        // A fresh store after an engine reset, so no handler of a game that is gone is called.
        public static CloudServices CloudServices
        {
            get
            {
                int current = MainThreadDispatcher.Touch();
                if (cloudServices == null || epoch != current)
                {
                    cloudServices = new CloudServices();
                    epoch = current;
                }
                return cloudServices;
            }
        }
    }

    public class CloudServices
    {
        public delegate void KeyValueStoreDidInitialise(bool success);
        public delegate void KeyValueStoreDidSynchronise(bool success);
        public delegate void KeyValueStoreDidChangeExternally(eCloudDataStoreValueChangeReason reason, string[] changedKeys);

        public event KeyValueStoreDidInitialise KeyValueStoreDidInitialiseEvent;
        public event KeyValueStoreDidSynchronise KeyValueStoreDidSynchroniseEvent;
        public event KeyValueStoreDidChangeExternally KeyValueStoreDidChangeExternallyEvent;

        // What this device last read from the server, and what it wrote since.
        private Dictionary<string, string> known = new Dictionary<string, string>();
        private readonly Dictionary<string, string> pending = new Dictionary<string, string>();

        public bool IsInitialised { get; private set; }

        internal CloudServices()
        {
        }

        public static string ServerPath
        {
            get { return Path.Combine(Application.persistentDataPath, "cloud.json"); }
        }

        public void Initialise()
        {
            MainThreadDispatcher.NextFrame(() =>
            {
                if (offline())
                {
                    Console.WriteLine("cloud: initialise failed, no network");
                    this.KeyValueStoreDidInitialiseEvent?.Invoke(false);
                    return;
                }
                var server = readServer();
                // Values written before the first download lose to the server's.
                var overruled = this.IsInitialised ? new string[0] : this.pending.Keys
                    .Where(key => server.ContainsKey(key) && server[key] != this.pending[key]).ToArray();
                foreach (var key in overruled)
                {
                    this.pending.Remove(key);
                }
                var changed = this.IsInitialised ? this.changedOnServer(server) : new string[0];
                this.known = server;
                this.IsInitialised = true;
                Console.WriteLine("cloud: initialised, " + server.Count + " keys");
                this.KeyValueStoreDidInitialiseEvent?.Invoke(true);
                this.raiseChanged(eCloudDataStoreValueChangeReason.INITIAL_SYNC_CHANGE, overruled);
                this.raiseChanged(eCloudDataStoreValueChangeReason.SERVER_CHANGE, changed);
            });
        }

        public void SetString(string key, string value)
        {
            this.pending[key] = value;
        }

        public string GetString(string key)
        {
            string value;
            if (this.pending.TryGetValue(key, out value) || this.known.TryGetValue(key, out value))
            {
                return value;
            }
            return null;
        }

        // Sends the pending values to the server and reads back what others wrote there.
        public void Synchronise()
        {
            MainThreadDispatcher.NextFrame(() =>
            {
                if (!this.IsInitialised || offline())
                {
                    Console.WriteLine("cloud: synchronise failed, " + (this.IsInitialised ? "no network" : "not initialised"));
                    this.KeyValueStoreDidSynchroniseEvent?.Invoke(false);
                    return;
                }
                var server = readServer();
                var changed = this.changedOnServer(server);
                var merged = new Dictionary<string, string>(server);
                foreach (var pair in this.pending)
                {
                    merged[pair.Key] = pair.Value;
                }
                Directory.CreateDirectory(Path.GetDirectoryName(ServerPath));
                File.WriteAllText(ServerPath, JsonSerializer.Serialize(merged));
                this.pending.Clear();
                this.known = merged;
                Console.WriteLine("cloud: synchronised, " + merged.Count + " keys");
                this.raiseChanged(eCloudDataStoreValueChangeReason.SERVER_CHANGE, changed);
                this.KeyValueStoreDidSynchroniseEvent?.Invoke(true);
            });
        }

        // The keys someone else changed on the server since this device last read it.
        string[] changedOnServer(Dictionary<string, string> server)
        {
            return server.Keys.Union(this.known.Keys)
                .Where(key => !this.pending.ContainsKey(key) && server.GetValueOrDefault(key) != this.known.GetValueOrDefault(key))
                .ToArray();
        }

        static bool offline()
        {
            return Application.internetReachability == NetworkReachability.NotReachable;
        }

        static Dictionary<string, string> readServer()
        {
            if (!File.Exists(ServerPath))
            {
                return new Dictionary<string, string>();
            }
            return JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(ServerPath))
                ?? new Dictionary<string, string>();
        }

        void raiseChanged(eCloudDataStoreValueChangeReason reason, string[] keys)
        {
            if (keys.Length == 0)
            {
                return;
            }
            Console.WriteLine("cloud: changed externally (" + reason + "): " + string.Join(", ", keys));
            this.KeyValueStoreDidChangeExternallyEvent?.Invoke(reason, keys);
        }
    }
}
