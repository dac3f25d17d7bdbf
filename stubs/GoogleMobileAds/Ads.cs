// Stands in for the Google Mobile Ads Unity SDK (GoogleMobileAds.Api): requests, sizes and event arguments.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public static class MobileAds
    {
        /// <summary>
        /// Only writes a line to the console, where the real SDK starts the ads SDK.
        /// </summary>
        public static void Initialize(string appId)
        {
            Console.WriteLine("ad: initialised " + appId);
        }
    }

    public class AdRequest
    {
        public List<string> TestDevices { get; private set; }
        public List<string> Keywords { get; private set; }

        private AdRequest(Builder builder)
        {
            this.TestDevices = new List<string>(builder.TestDevices);
            this.Keywords = new List<string>(builder.Keywords);
        }

        public class Builder
        {
            internal readonly List<string> TestDevices = new List<string>();
            internal readonly List<string> Keywords = new List<string>();

            public Builder AddTestDevice(string deviceId)
            {
                this.TestDevices.Add(deviceId);
                return this;
            }

            public AdRequest Build()
            {
                return new AdRequest(this);
            }
        }
    }

    public class AdSize
    {
        public static readonly AdSize Banner = new AdSize(320, 50);

        public int Width { get; private set; }
        public int Height { get; private set; }

        public AdSize(int width, int height)
        {
            this.Width = width;
            this.Height = height;
        }
    }

    public enum AdPosition
    {
        Bottom
    }

    public class AdFailedToLoadEventArgs : EventArgs
    {
        public string Message { get; set; }
    }

    public class Reward : EventArgs
    {
        public string Type { get; set; }
        public double Amount { get; set; }
    }

    // The load every ad format shares: answered a frame later, failing while offline.
    internal class AdLoader
    {
        private readonly string what;
        private int requests;

        public bool Loaded { get; private set; }

        public AdLoader(string what)
        {
            this.what = what;
        }

        /// <summary>
        /// The stub answers the load itself, a frame later, and fails only when the device is
        /// offline; no request reaches an ad server, as it does with the real SDK.
        /// </summary>
        public void Load(string adUnitId, Action onLoaded, Action<string> onFailed)
        {
            int request = ++this.requests;
            this.Loaded = false;
            UniRx.MainThreadDispatcher.NextFrame(() =>
            {
                if (request != this.requests)
                {
                    return;
                }
                if (Application.internetReachability == NetworkReachability.NotReachable)
                {
                    Console.WriteLine("ad: " + this.what + " failed to load (" + adUnitId + "): no network");
                    onFailed("Network Error");
                    return;
                }
                this.Loaded = true;
                Console.WriteLine("ad: " + this.what + " loaded (" + adUnitId + ")");
                onLoaded();
            });
        }

        // Shows the loaded ad, each happening a frame after the one before.
        public void Show(params (string happening, Action raise)[] steps)
        {
            if (!this.Loaded)
            {
                Console.WriteLine("ad: " + this.what + " not loaded, nothing shown");
                return;
            }
            this.Forget();
            UniRx.MainThreadDispatcher.Run(this.play(steps));
        }

        IEnumerator play((string happening, Action raise)[] steps)
        {
            foreach (var step in steps)
            {
                yield return null;
                Console.WriteLine("ad: " + this.what + " " + step.happening);
                step.raise();
            }
        }

        // Drops the loaded ad and any load still on its way.
        public void Forget()
        {
            this.requests++;
            this.Loaded = false;
        }
    }
}
