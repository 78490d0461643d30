// Stand-in for Unity: the player loop as one host-called FrameLoop.Step (Start, Update, coroutines, Invoke,
// deferred Destroy) and Time; leaves out FixedUpdate, LateUpdate, physics, rendering and real-time clocks.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// The host's frame loop (not a Unity type): call Step once per frame.
    public static class FrameLoop
    {
        /// <summary>
        /// Each Step runs pending downloads first, then Start and Update over a snapshot of the
        /// behaviours, one resume for each live coroutine, Invokes that are due in order of due
        /// time, and finally the queued destroys. Unity makes Time.time and Time.frameCount public,
        /// but here both are internal.
        /// </summary>
        internal struct Invocation
        {
            internal MonoBehaviour target;
            internal string method;
            internal float due;
            internal int frame;
        }

        internal static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static List<Coroutine> coroutines = new List<Coroutine>();
        internal static List<Invocation> invokes = new List<Invocation>();
        internal static List<Object> pendingDestroy = new List<Object>();

        /// An exception thrown by game code during a frame: Unity logs it and goes on; so does this loop.
        internal static void Report(Exception e)
        {
            Debug.LogError(e.ToString());
        }

        /// One frame of `seconds` real time: Time.deltaTime = seconds * Time.timeScale.
        public static void Step(float seconds)
        {
            Time.frameCount++;
            Time.deltaTime = seconds * Time.timeScale;
            Time.time += Time.deltaTime;

            // Downloads started before this frame are done; the SDK stand-in answers.
            WWW.CompletePending();
            AndroidSdk.Deliver();

            MonoBehaviour[] snapshot = behaviours.ToArray();
            foreach (MonoBehaviour mb in snapshot)
            {
                if (!mb.m_started && Runs(mb))
                {
                    mb.m_started = true;
                    Messages.Send(mb, "Start");
                }
            }
            foreach (MonoBehaviour mb in snapshot)
            {
                if (mb.m_started && Runs(mb))
                {
                    Messages.Send(mb, "Update");
                }
            }

            foreach (Coroutine co in coroutines.ToArray())
            {
                if (co.done)
                {
                    continue;
                }
                if (co.owner.destroyed || !co.owner.gameObject.activeInHierarchy)
                {
                    co.done = true;
                    continue;
                }
                if (co.lastFrame < Time.frameCount && !co.Waiting)
                {
                    co.Resume();
                }
            }
            coroutines.RemoveAll(c => c.done);

            RunInvokes();
            EndOfFrame();
            Input.EndFrame();
        }

        static bool Runs(MonoBehaviour mb)
        {
            return !mb.destroyed && mb.m_enabled && mb.gameObject.activeInHierarchy;
        }

        static void RunInvokes()
        {
            List<Invocation> due = new List<Invocation>();
            for (int i = 0; i < invokes.Count; i++)
            {
                Invocation inv = invokes[i];
                if (inv.frame < Time.frameCount && inv.due <= Time.time)
                {
                    due.Add(inv);
                    invokes.RemoveAt(i);
                    i--;
                }
            }
            due.Sort((a, b) => a.due.CompareTo(b.due));
            foreach (Invocation inv in due)
            {
                if (inv.target.destroyed)
                {
                    continue;
                }
                System.Reflection.MethodInfo m = Messages.Find(inv.target.GetType(), inv.method);
                if (m == null)
                {
                    Debug.LogError("Trying to Invoke method: " + inv.target.GetType().Name + "." + inv.method + " couldn't be called.");
                    continue;
                }
                Messages.Send(inv.target, inv.method);
            }
        }

        static void EndOfFrame()
        {
            Object[] doomed = pendingDestroy.ToArray();
            pendingDestroy.Clear();
            foreach (Object o in doomed)
            {
                Object.DestroyNow(o);
            }
            if (doomed.Length > 0)
            {
                behaviours.RemoveAll(b => b.destroyed);
                invokes.RemoveAll(i => i.target.destroyed);
            }
        }
    }

    public static class Time
    {
        static float s_timeScale = 1f;

        public static float deltaTime { get; internal set; }

        /// Game time since the start (sum of deltaTime).
        internal static float time { get; set; }

        internal static int frameCount { get; set; }

        public static float timeScale
        {
            get { return s_timeScale; }
            set { s_timeScale = value; }
        }
    }
}
