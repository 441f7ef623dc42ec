// Stand-in for Unity's coroutines: Coroutine, the yield instructions, and the scheduler that resumes them each frame.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public sealed class WaitForEndOfFrame
    {
    }

    // A yield that waits while keepWaiting is true (checked every frame after Update).
    public abstract class CustomYieldInstruction
    {
        public abstract bool keepWaiting { get; }
    }

    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        private double waitUntil = -1;

        public WaitForSecondsRealtime(float time)
        {
            waitTime = time;
        }

        public float waitTime { get; }

        // Unscaled time; the wait starts at the first check (when it is yielded) and can be used again after it ends.
        public override bool keepWaiting
        {
            get
            {
                if (waitUntil < 0) waitUntil = Time.unscaledTimeExact + waitTime;
                if (Time.unscaledTimeExact + 1e-6 < waitUntil) return true;
                waitUntil = -1;
                return false;
            }
        }
    }

    public sealed class Coroutine
    {
        internal enum Wait { Frame, Seconds, EndOfFrame, Custom }

        internal readonly MonoBehaviour owner;
        internal readonly IEnumerator routine;
        internal readonly string methodName;  // set when started by name
        internal bool done;
        internal Wait wait;
        internal int waitFrame;
        internal double waitUntil;
        internal CustomYieldInstruction custom;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            this.owner = owner;
            this.routine = routine;
            this.methodName = methodName;
        }
    }

    internal static class Coroutines
    {
        private static readonly List<Coroutine> running = new List<Coroutine>();

        internal static bool CanStart(MonoBehaviour owner)
        {
            if (!owner.destroyed && owner.gameObject.IsLive) return true;
            Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
            return false;
        }

        // Runs the routine at once up to its first yield.
        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (routine == null)
            {
                Debug.LogError("StartCoroutine: the routine is null");
                return null;
            }
            if (!CanStart(owner)) return null;
            Coroutine co = new Coroutine(owner, routine, methodName);
            running.Add(co);
            Advance(co);
            return co;
        }

        internal static void Stop(MonoBehaviour owner, Predicate<Coroutine> which)
        {
            foreach (Coroutine co in running)
            {
                if (co.owner == owner && !co.done && which(co)) co.done = true;
            }
        }

        internal static void StopAll(MonoBehaviour owner)
        {
            Stop(owner, c => true);
        }

        internal static void Clear()
        {
            foreach (Coroutine co in running) co.done = true;
            running.Clear();
        }

        // Resumes the coroutines whose wait is over: the end-of-frame ones, or all the others.
        internal static void RunPhase(bool endOfFrame)
        {
            running.RemoveAll(c => c.done);
            foreach (Coroutine co in running.ToArray())
            {
                if (co.done || (co.wait == Coroutine.Wait.EndOfFrame) != endOfFrame) continue;
                switch (co.wait)
                {
                    case Coroutine.Wait.EndOfFrame:
                        Advance(co);
                        break;
                    case Coroutine.Wait.Frame:
                        if (Time.frameCount > co.waitFrame) Advance(co);
                        break;
                    case Coroutine.Wait.Seconds:
                        if (Time.frameCount > co.waitFrame && Time.timeExact + 1e-6 >= co.waitUntil) Advance(co);
                        break;
                    case Coroutine.Wait.Custom:
                        bool keepWaiting;
                        try
                        {
                            keepWaiting = co.custom.keepWaiting;
                        }
                        catch (Exception e)
                        {
                            Engine.Report(e);
                            co.done = true;
                            break;
                        }
                        if (!keepWaiting) Advance(co);
                        break;
                }
            }
        }

        // Steps the coroutine until it yields something to wait for, or ends.
        private static void Advance(Coroutine co)
        {
            while (!co.done)
            {
                bool waits;
                try
                {
                    bool moved = co.routine.MoveNext();
                    if (co.done) return;  // stopped from inside
                    if (!moved)
                    {
                        co.done = true;
                        return;
                    }
                    waits = WaitFor(co, co.routine.Current);
                }
                catch (Exception e)
                {
                    Engine.Report(e);
                    co.done = true;
                    return;
                }
                if (waits) return;
            }
        }

        // Sets up the wait for a yielded value; false when there is nothing to wait for and the coroutine goes on at once.
        private static bool WaitFor(Coroutine co, object yielded)
        {
            co.waitFrame = Time.frameCount;
            switch (yielded)
            {
                case WaitForSeconds seconds:
                    co.wait = Coroutine.Wait.Seconds;
                    co.waitUntil = Time.timeExact + seconds.seconds;
                    return true;
                case WaitForEndOfFrame _:
                    co.wait = Coroutine.Wait.EndOfFrame;
                    return true;
                case CustomYieldInstruction custom:
                    if (!custom.keepWaiting) return false;
                    co.wait = Coroutine.Wait.Custom;
                    co.custom = custom;
                    return true;
                default:
                    co.wait = Coroutine.Wait.Frame;  // null or anything else: the next frame
                    return true;
            }
        }
    }
}
