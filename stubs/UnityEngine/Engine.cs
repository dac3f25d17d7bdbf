// Stand-in for the Unity engine's player loop and Time; Engine is the stand-in-only control the player and the tests drive.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Time
    {
        /// <summary>
        /// Every frame here lasts exactly one thirtieth of a second, so deltaTime and
        /// unscaledDeltaTime stay fixed, whereas in Unity they follow the measured length of each
        /// frame.
        /// </summary>
        internal const double Step = 1.0 / 30;
        internal static double timeD;
        internal static double unscaledD;
        internal static double realtimeD;
        static float scale = 1;

        public static float time => (float)timeD;
        public static float unscaledTime => (float)unscaledD;
        public static float deltaTime { get; private set; } = (float)Step;
        public static float unscaledDeltaTime { get; private set; } = (float)Step;
        public static int frameCount { get; private set; }

        public static float timeScale
        {
            get { return scale; }
            set { scale = Math.Max(0, value); }
        }

        internal static void Advance()
        {
            unscaledDeltaTime = (float)Step;
            deltaTime = (float)(Step * scale);
            timeD += Step * scale;
            unscaledD += Step;
            // Real time here moves by the same fixed step each frame rather than by wall-clock
            // time, as Unity's realtimeSinceStartup does, so WaitForSecondsRealtime also counts in
            // whole frames.
            realtimeD += Step;
            frameCount++;
        }

        internal static void Reset()
        {
            timeD = unscaledD = realtimeD = 0;
            scale = 1;
            frameCount = 0;
            deltaTime = unscaledDeltaTime = (float)Step;
        }
    }

    public static partial class Engine
    {
        internal static readonly List<GameObject> RootList = new List<GameObject>();
        internal static bool BuildingAsset;
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<(Object obj, double due)> pendingDestroys = new List<(Object, double)>();

        // The scene's root objects, in order.
        public static IReadOnlyList<GameObject> Roots => RootList.ToArray();

        // True once Application.Quit has been called.
        public static bool Quitted { get; internal set; }

        // The last exception a message, handler or coroutine threw (the engine logs it and goes on, as Unity does).
        public static Exception LastException { get; internal set; }

        // Runs one frame of 1/30 s unscaled time.
        public static void Step()
        {
            Time.Advance();
            Input.BeginFrame();
            var list = behaviours.ToArray();
            foreach (var mb in list)
            {
                if (!mb.destroyed && mb.enabledState && !mb.started)
                {
                    mb.started = true;
                    Messages.Call(mb, "Start");
                }
            }
            // Step sends only Update and LateUpdate each frame and never sends FixedUpdate, which
            // Unity's player loop calls on enabled behaviours at its fixed time step.
            Each(list, "Update");
            Coroutines.Run(false);
            Invokes.Run();
            Each(list, "LateUpdate");
            Coroutines.Run(true);
            Input.EndFrame();
            foreach (var d in pendingDestroys.ToArray())
            {
                if (d.due <= Time.timeD + 1e-6)
                {
                    pendingDestroys.Remove(d);
                    DestroyNow(d.obj);
                }
            }
            behaviours.RemoveAll(b => b.destroyed);
        }

        static void Each(MonoBehaviour[] list, string message)
        {
            foreach (var mb in list)
            {
                if (!mb.destroyed && mb.enabledState && mb.started)
                    Messages.Call(mb, message);
            }
        }

        // Runs frames until at least that much unscaled time has passed.
        public static void Advance(float seconds)
        {
            int frames = (int)Math.Ceiling(seconds / Time.Step - 1e-4);
            for (int i = 0; i < frames && !Quitted; i++)
                Step();
        }

        // Destroys every object and resets Time, Input, PlayerPrefs' cache and the loaded assets.
        public static void Reset()
        {
            foreach (var root in RootList.ToArray())
                DestroyNow(root);
            RootList.Clear();
            behaviours.Clear();
            pendingDestroys.Clear();
            Coroutines.Clear();
            Invokes.Clear();
            Resources.ClearCache();
            PlayerPrefs.ClearCache();
            Time.Reset();
            Input.Reset();
            ResetPointer();
            Quitted = false;
            LastException = null;
            BuildingAsset = false;
        }

        // Sends OnApplicationPause(paused) to every active behaviour.
        public static void ApplicationPause(bool paused) => SendAll("OnApplicationPause", paused);

        // Sends OnApplicationFocus(focused) to every active behaviour.
        public static void ApplicationFocus(bool focused) => SendAll("OnApplicationFocus", focused);

        internal static void SendAll(string message, object arg, bool hasArg = true)
        {
            foreach (var mb in behaviours.ToArray())
            {
                if (!mb.destroyed && mb.enabledState)
                    Messages.Call(mb, message, arg, hasArg);
            }
        }

        internal static void Walk(GameObject go, Action<GameObject> action)
        {
            action(go);
            foreach (var child in go.transform.children.ToArray())
                Walk(child.gameObject, action);
        }

        internal static void Register(MonoBehaviour mb)
        {
            behaviours.Add(mb);
            RefreshBehaviour(mb);
        }

        // Turns a freshly built asset hierarchy into scene objects, places it and wakes it.
        internal static void MakeScene(GameObject root, Transform parent, bool worldPositionStays, Vector3? position = null, Quaternion? rotation = null)
        {
            var added = new List<MonoBehaviour>();
            Walk(root, go =>
            {
                go.isAsset = false;
                foreach (var c in go.components)
                {
                    if (c is MonoBehaviour mb)
                        added.Add(mb);
                }
            });
            behaviours.AddRange(added);
            if (parent != null)
                root.transform.SetParentCore(parent, worldPositionStays);
            else
                RootList.Add(root);
            if (position.HasValue)
            {
                root.transform.position = position.Value;
                root.transform.rotation = rotation.Value;
            }
            Refresh(root);
        }

        // Sends Awake/OnEnable/OnDisable to match each behaviour's activity under the object.
        internal static void Refresh(GameObject go)
        {
            if (go.isAsset || go.destroyed)
                return;
            bool active = go.activeInHierarchy;
            foreach (var c in go.components.ToArray())
            {
                if (c is MonoBehaviour mb)
                {
                    RefreshBehaviour(mb);
                    if (!active)
                        Coroutines.StopAll(mb);
                }
            }
            foreach (var child in go.transform.children.ToArray())
                Refresh(child.gameObject);
        }

        internal static void RefreshBehaviour(MonoBehaviour mb)
        {
            if (mb.destroyed || mb.go.isAsset)
                return;
            bool active = mb.go.activeInHierarchy;
            bool woke = active && !mb.awoken;
            if (woke)
            {
                mb.awoken = true;
                Messages.Call(mb, "Awake");
                if (mb.destroyed)
                    return;
                active = mb.go.activeInHierarchy;
            }
            bool want = active && mb.enabled;
            if (want && !mb.enabledState)
            {
                mb.enabledState = true;
                Messages.Call(mb, "OnEnable");
            }
            else if (!want && mb.enabledState)
            {
                mb.enabledState = false;
                Messages.Call(mb, "OnDisable");
            }
            // As Unity does at start, each script is told the app runs.
            if (woke && !mb.destroyed)
                Messages.Call(mb, "OnApplicationPause", false, true);
        }

        internal static RectTransform UseRectTransform(GameObject go)
        {
            if (go.transform is RectTransform existing)
                return existing;
            var old = go.transform;
            var rt = new RectTransform { go = go, parentTransform = old.parentTransform, children = old.children };
            if (old.parentTransform != null)
                old.parentTransform.children[old.parentTransform.children.IndexOf(old)] = rt;
            foreach (var c in rt.children)
                c.parentTransform = rt;
            rt.localRot = old.localRot;
            rt.localScl = old.localScl;
            rt.localPosition = old.localPos;
            go.components[0] = rt;
            old.destroyed = true;
            return rt;
        }

        internal static void QueueDestroy(Object obj, float delay) => pendingDestroys.Add((obj, Time.timeD + Math.Max(0, delay)));

        internal static void DestroyNow(Object obj)
        {
            if (Object.IsNull(obj))
                return;
            if (obj is GameObject go)
            {
                var all = new List<GameObject>();
                Walk(go, all.Add);
                foreach (var g in all)
                {
                    foreach (var c in g.components.ToArray())
                    {
                        if (c is MonoBehaviour mb && mb.enabledState)
                        {
                            mb.enabledState = false;
                            Messages.Call(mb, "OnDisable");
                        }
                    }
                }
                foreach (var g in all)
                {
                    foreach (var c in g.components.ToArray())
                        DestroyComponent(c);
                    g.destroyed = true;
                }
                var p = go.transform.parentTransform;
                if (p != null)
                    p.children.Remove(go.transform);
                RootList.Remove(go);
            }
            else if (obj is Transform)
            {
                Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
            }
            else if (obj is Component c)
            {
                DestroyComponent(c);
                c.go.components.Remove(c);
            }
            else
            {
                obj.destroyed = true;
            }
        }

        static void DestroyComponent(Component c)
        {
            if (c.destroyed)
                return;
            if (c is MonoBehaviour mb)
            {
                if (mb.enabledState)
                {
                    mb.enabledState = false;
                    Messages.Call(mb, "OnDisable");
                }
                if (mb.awoken && !mb.go.isAsset)
                    Messages.Call(mb, "OnDestroy");
                Coroutines.StopAll(mb);
                Invokes.Cancel(mb, null);
            }
            c.destroyed = true;
        }
    }
}
