// Stand-in for the Unity engine's coroutines and yield instructions, run on the engine's frames.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal bool done;
        internal int readyFrame;
        internal double resumeAt = double.NegativeInfinity;
        internal bool endOfFrame;
        internal Coroutine waitingOn;
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;

        public virtual void Reset()
        {
        }
    }

    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        double until = -1;

        public float waitTime { get; set; }

        public WaitForSecondsRealtime(float time)
        {
            waitTime = time;
        }

        public override bool keepWaiting
        {
            get
            {
                if (until < 0)
                    until = Time.realtimeD + waitTime;
                if (Time.realtimeD + 1e-6 < until)
                    return true;
                until = -1;
                return false;
            }
        }

        public override void Reset() => until = -1;
    }

    internal static class Coroutines
    {
        static readonly List<Coroutine> running = new List<Coroutine>();

        internal static void Clear() => running.Clear();

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null)
                throw new NullReferenceException("routine is null");
            if (owner.destroyed || !owner.gameObject.activeInHierarchy)
            {
                Debug.LogError($"Coroutine couldn't be started because the the game object '{owner.name}' is inactive!");
                return null;
            }
            var co = new Coroutine { owner = owner, routine = routine };
            co.stack.Push(routine);
            running.Add(co);
            Advance(co);
            return co;
        }

        internal static void Stop(MonoBehaviour owner, Coroutine co, IEnumerator routine, string name)
        {
            foreach (var c in running.ToArray())
            {
                if (c.owner == (object)owner && (c == co || (routine != null && c.routine == routine) || (name != null && c.routine.GetType().Name.Contains("<" + name + ">"))))
                    Finish(c);
            }
        }

        internal static void StopAll(MonoBehaviour owner)
        {
            foreach (var c in running.ToArray())
            {
                if (c.owner == (object)owner)
                    Finish(c);
            }
        }

        static void Finish(Coroutine co)
        {
            co.done = true;
            co.stack.Clear();
            running.Remove(co);
        }

        // Runs the coroutine until its next yield and records what it waits for.
        static void Advance(Coroutine co)
        {
            while (!co.done)
            {
                if (co.stack.Count == 0)
                {
                    Finish(co);
                    return;
                }
                var top = co.stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    Finish(co);
                    return;
                }
                if (co.done)
                    return;
                if (!moved)
                {
                    co.stack.Pop();
                    continue;
                }
                co.endOfFrame = false;
                co.waitingOn = null;
                co.resumeAt = double.NegativeInfinity;
                co.readyFrame = Time.frameCount + 1;
                // Any yielded value that none of these cases match, null included, resumes on the
                // next frame; that matches Unity for null, but Unity gives other yield
                // instructions, such as WaitForFixedUpdate, waits of their own.
                switch (top.Current)
                {
                    case IEnumerator nested:
                        co.stack.Push(nested);
                        continue;
                    case WaitForSeconds w:
                        co.resumeAt = Time.timeD + w.seconds;
                        break;
                    case WaitForEndOfFrame _:
                        co.endOfFrame = true;
                        co.readyFrame = Time.frameCount;
                        break;
                    case Coroutine other:
                        co.waitingOn = other;
                        break;
                }
                return;
            }
        }

        static bool Ready(Coroutine co, bool endOfFrame)
        {
            if (co.endOfFrame != endOfFrame || Time.frameCount < co.readyFrame)
                return false;
            if (co.waitingOn != null && !co.waitingOn.done)
                return false;
            return Time.timeD + 1e-6 >= co.resumeAt;
        }

        internal static void Run(bool endOfFrame)
        {
            foreach (var co in running.ToArray())
            {
                if (co.done)
                    continue;
                if (co.owner.destroyed || !co.owner.gameObject.activeInHierarchy)
                {
                    Finish(co);
                    continue;
                }
                if (Ready(co, endOfFrame))
                    Advance(co);
            }
        }
    }
}
