// Stand-in for the Unity engine's MonoBehaviour: messages found by name, Invoke and SendMessage.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool enabledState;
        internal bool started;

        public Coroutine StartCoroutine(IEnumerator routine) => Coroutines.Start(this, routine);

        public void StopCoroutine(Coroutine routine) => Coroutines.Stop(this, routine, null, null);
        public void StopCoroutine(IEnumerator routine) => Coroutines.Stop(this, null, routine, null);
        public void StopAllCoroutines() => Coroutines.StopAll(this);

        public void Invoke(string methodName, float time) => Invokes.Add(this, methodName, time, -1);
    }

    // The messages the engine sends, looked up by name on each behaviour type and cached.
    internal static class Messages
    {
        static readonly Dictionary<(Type, string, int), MethodInfo> cache = new Dictionary<(Type, string, int), MethodInfo>();

        internal static MethodInfo Find(Type type, string name, int argCount)
        {
            var key = (type, name, argCount);
            if (cache.TryGetValue(key, out var found))
                return found;
            for (var t = type; t != null && t != typeof(object); t = t.BaseType)
            {
                foreach (var m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name == name && m.GetParameters().Length == argCount && !m.ContainsGenericParameters)
                    {
                        found = m;
                        break;
                    }
                }
                if (found != null)
                    break;
            }
            cache[key] = found;
            return found;
        }

        // Calls a message with no argument (or one bool); a returned IEnumerator runs as a coroutine.
        internal static void Call(MonoBehaviour mb, string name, object arg = null, bool hasArg = false)
        {
            var m = Find(mb.GetType(), name, hasArg ? 1 : 0);
            if (m == null)
                return;
            // Any message that returns an IEnumerator is started as a coroutine here, Awake
            // included, whereas Unity runs only some messages, such as Start, as coroutines and
            // does not let Awake act as one.
            var result = Invoke(mb, m, hasArg ? new[] { arg } : null);
            if (result is IEnumerator e && !mb.destroyed)
                mb.StartCoroutine(e);
        }

        internal static object Invoke(object target, MethodInfo m, object[] args)
        {
            try
            {
                return m.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
                return null;
            }
        }

        // SendMessage: every behaviour of the object that has the method receives it.
        internal static bool Send(GameObject go, string name, object value)
        {
            if (!go.activeInHierarchy)
                return false;
            bool received = false;
            foreach (var c in go.components.ToArray())
            {
                if (!(c is MonoBehaviour) || c.destroyed)
                    continue;
                var m = Find(c.GetType(), name, 1);
                if (m != null && (value == null ? !m.GetParameters()[0].ParameterType.IsValueType : m.GetParameters()[0].ParameterType.IsInstanceOfType(value)))
                {
                    Invoke(c, m, new[] { value });
                    received = true;
                    continue;
                }
                m = Find(c.GetType(), name, 0);
                if (m != null)
                {
                    Invoke(c, m, null);
                    received = true;
                }
            }
            return received;
        }
    }

    internal static class Invokes
    {
        class Entry
        {
            public MonoBehaviour Target;
            public string Method;
            public double Due;
            public float Repeat;
        }

        static readonly List<Entry> entries = new List<Entry>();

        internal static void Add(MonoBehaviour mb, string method, float time, float repeat)
        {
            if (Messages.Find(mb.GetType(), method, 0) == null)
            {
                Debug.LogError($"Trying to Invoke method: {mb.GetType().Name}.{method} couldn't be called.");
                return;
            }
            entries.Add(new Entry { Target = mb, Method = method, Due = Time.timeD + Math.Max(0, time), Repeat = repeat });
        }

        internal static void Cancel(MonoBehaviour mb, string method) => entries.RemoveAll(e => e.Target == (object)mb && (method == null || e.Method == method));
        internal static void Clear() => entries.Clear();

        internal static void Run()
        {
            foreach (var e in entries.ToArray())
            {
                if (e.Target.destroyed)
                {
                    entries.Remove(e);
                    continue;
                }
                if (Time.timeD + 1e-6 < e.Due || !entries.Contains(e))
                    continue;
                if (e.Repeat > 0)
                    e.Due += e.Repeat;
                else
                    entries.Remove(e);
                Messages.Invoke(e.Target, Messages.Find(e.Target.GetType(), e.Method, 0), null);
            }
        }
    }
}
