// Stands in for UniRx's MainThreadDispatcher: the hidden host whose coroutines run the Unity-side work of the stand-ins.
using System;
using System.Collections;
using UnityEngine;

namespace UniRx
{
    internal sealed class MainThreadDispatcher : MonoBehaviour
    {
        private static MainThreadDispatcher host;
        private static bool hosted;
        private static int epoch;

        // Made on demand and again once destroyed (an engine reset); Epoch counts the hosts lost,
        // so the SDK stand-ins can start over with the world they belong to.
        internal static MainThreadDispatcher Host
        {
            get
            {
                Touch();
                return host;
            }
        }

        internal static int Touch()
        {
            if (hosted && host == null)
            {
                hosted = false;
                epoch++;
            }
            if (!hosted)
            {
                var go = new GameObject("MainThreadDispatcher");
                DontDestroyOnLoad(go);
                host = go.AddComponent<MainThreadDispatcher>();
                hosted = true;
            }
            return epoch;
        }

        internal static IDisposable Run(IEnumerator routine)
        {
            var runner = Host;
            var run = new Running();
            run.Coroutine = runner.StartCoroutine(Track(routine, run));
            return new AnonymousDisposable(() =>
            {
                if (!run.Done && run.Coroutine != null && runner != null)
                {
                    runner.StopCoroutine(run.Coroutine);
                }
                run.Done = true;
            });
        }

        internal static void NextFrame(Action action)
        {
            Run(After(action));
        }

        static IEnumerator Track(IEnumerator routine, Running run)
        {
            yield return routine;
            run.Done = true;
        }

        static IEnumerator After(Action action)
        {
            yield return null;
            action();
        }

        sealed class Running
        {
            public Coroutine Coroutine;
            public bool Done;
        }
    }
}
