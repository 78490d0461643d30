// Stand-in for Unity: MonoBehaviour (coroutines, Invoke, print) and the by-name message calls
// (Awake, Start, Update); leaves out every other message, SendMessage and the editor.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool m_awoken;
        internal bool m_started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine co = new Coroutine(this, routine);
            co.Resume();
            if (!co.done)
            {
                FrameLoop.coroutines.Add(co);
            }
            return co;
        }

        public void StopAllCoroutines()
        {
            foreach (Coroutine co in FrameLoop.coroutines)
            {
                if (co.owner == this)
                {
                    co.done = true;
                }
            }
        }

        /// Calls the method named methodName (no parameters) on this object after time seconds of game time.
        public void Invoke(string methodName, float time)
        {
            FrameLoop.invokes.Add(new FrameLoop.Invocation { target = this, method = methodName, due = Time.time + time, frame = Time.frameCount });
        }

        public static void print(object message)
        {
            Debug.Log(message);
        }
    }

    /// What StartCoroutine returns; the frame loop resumes it (null = next frame, WWW = when done).
    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal bool done;
        internal int lastFrame;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            this.routine = routine;
        }

        internal bool Waiting
        {
            get
            {
                WWW www = routine.Current as WWW;
                return www != null && !www.isDone;
            }
        }

        internal void Resume()
        {
            lastFrame = Time.frameCount;
            try
            {
                if (!routine.MoveNext())
                {
                    done = true;
                }
            }
            catch (Exception e)
            {
                done = true;
                FrameLoop.Report(e);
            }
        }
    }

    /// Unity's message methods, found by name on the component's class (any access, base classes too).
    internal static class Messages
    {
        static Dictionary<Type, Dictionary<string, MethodInfo>> cache = new Dictionary<Type, Dictionary<string, MethodInfo>>();

        internal static MethodInfo Find(Type type, string name)
        {
            Dictionary<string, MethodInfo> methods;
            if (!cache.TryGetValue(type, out methods))
            {
                methods = new Dictionary<string, MethodInfo>();
                cache[type] = methods;
            }
            MethodInfo m;
            if (methods.TryGetValue(name, out m))
            {
                return m;
            }
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                if (m != null)
                {
                    break;
                }
            }
            methods[name] = m;
            return m;
        }

        /// Calls the message if the class has it; an exception is reported, as Unity logs it and goes on.
        internal static void Send(Component c, string name)
        {
            MethodInfo m = Find(c.GetType(), name);
            if (m == null)
            {
                return;
            }
            try
            {
                m.Invoke(c, null);
            }
            catch (TargetInvocationException e)
            {
                FrameLoop.Report(e.InnerException);
            }
        }

        internal static void Awake(Component c)
        {
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb == null || mb.m_awoken)
            {
                return;
            }
            mb.m_awoken = true;
            Send(mb, "Awake");
        }
    }
}
