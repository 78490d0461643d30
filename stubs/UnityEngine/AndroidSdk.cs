// Stand-in for Unity: the Android bridge (AndroidJavaClass/AndroidJavaObject) and, as AndroidSdk (not a
// Unity type), the Java side of the game's SDK that it reaches. Calls are recorded; billing answers unpaid
// on a later frame unless a test sets answerPaid; an exit request is answered with the Exist reply.
// Leaves out JNI, every real SDK service and the more-games/analytics behaviour beyond recording the call.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        internal AndroidJavaObject()
        {
        }

        /// A call on the SDK instance: recorded; GoPay queues the pay reply.
        public void Call(string methodName, params object[] args)
        {
            AndroidSdk.Record(methodName);
        }

        /// MusicEnable answers 1 (sound allowed); other calls answer default(T).
        public T Call<T>(string methodName, params object[] args)
        {
            AndroidSdk.Record(methodName);
            if (methodName == "MusicEnable" && typeof(T) == typeof(int))
            {
                return (T)(object)1;
            }
            return default(T);
        }

        /// getSdktype answers AndroidSdk.sdkType; getInstance the SDK object.
        public T CallStatic<T>(string methodName, params object[] args)
        {
            if (methodName == "getSdktype" && typeof(T) == typeof(int))
            {
                return (T)(object)AndroidSdk.sdkType;
            }
            if (methodName == "getInstance" && typeof(T) == typeof(AndroidJavaObject))
            {
                return (T)(object)new AndroidJavaObject();
            }
            AndroidSdk.Record(methodName);
            return default(T);
        }

        public void Dispose()
        {
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className)
        {
        }
    }

    /// The SDK's Java side, as the host and tests see it.
    public static class AndroidSdk
    {
        /// What getSdktype answers (the game's SDKType as int).
        public static int sdkType;

        /// Names of the instance calls, in order ("InitSDK", "GoPay", "MoreGame", "Exist", "UmengEvent", ...).
        public static readonly List<string> calls = new List<string>();

        /// Only a test sets this: GoPay then answers paid ({"result":"0"}).
        public static bool answerPaid;

        /// The object and method the pay reply is sent to (UnitySendMessage).
        const string RECEIVER_OBJECT = "GameMain";
        const string PAY_METHOD = "Pay";

        // Each queued reply: the receiver's method and the message.
        static readonly List<string[]> s_replies = new List<string[]>();

        internal static void Record(string methodName)
        {
            calls.Add(methodName);
            if (methodName == "GoPay")
            {
                s_replies.Add(new string[] { PAY_METHOD, answerPaid ? "{\"result\":\"0\"}" : "{\"result\":\"1\"}" });
            }
            if (methodName == "Exist")
            {
                s_replies.Add(new string[] { "Exist", "" });
            }
        }

        /// Sends the queued replies (called at the start of the next frame).
        internal static void Deliver()
        {
            string[][] now = s_replies.ToArray();
            s_replies.Clear();
            foreach (string[] reply in now)
            {
                UnitySendMessage(RECEIVER_OBJECT, reply[0], reply[1]);
            }
        }

        /// As the Java side's UnityPlayer.UnitySendMessage: every component of the named active object
        /// having a method of that name with one string parameter gets the message.
        static void UnitySendMessage(string objectName, string methodName, string message)
        {
            GameObject go = GameObject.Find(objectName);
            if (go == null)
            {
                Debug.LogError("UnitySendMessage: no object " + objectName);
                return;
            }
            foreach (Component c in go.components.ToArray())
            {
                for (Type t = c.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    MethodInfo m = t.GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, new Type[] { typeof(string) }, null);
                    if (m != null)
                    {
                        try
                        {
                            m.Invoke(c, new object[] { message });
                        }
                        catch (TargetInvocationException e)
                        {
                            FrameLoop.Report(e.InnerException);
                        }
                        break;
                    }
                }
            }
        }
    }
}
