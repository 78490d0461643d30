// Stand-in for Unity: Application, Screen, SystemInfo, Caching, Resources, Random and the attributes src
// uses; paths, screen size and device name are plain settings of the host. Leaves out platform queries,
// scene loading and real resource folders (Resources.Load finds nothing).
using System;

namespace UnityEngine
{
    public static class Application
    {
        /// Set by the host (the folder holding the game's data).
        public static string dataPath { get; set; } = "";

        /// Set by the host (the folder for saves and downloads).
        public static string persistentDataPath { get; set; } = "";

        /// Host-facing (not Unity API): true once the game called Quit.
        public static bool quitRequested { get; set; }

        /// Set by the host; no network by default.
        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.NotReachable;

        public static void Quit()
        {
            quitRequested = true;
        }
    }

    public enum NetworkReachability
    {
        NotReachable,
        ReachableViaCarrierDataNetwork,
        ReachableViaLocalAreaNetwork
    }

    public static class Screen
    {
        /// Pixels; set by the host.
        public static int width { get; set; } = 960;

        /// Pixels; set by the host.
        public static int height { get; set; } = 640;
    }

    public static class SystemInfo
    {
        /// Set by the host.
        public static string deviceName { get; set; } = "StandIn";
    }

    public static class Caching
    {
        /// There is no download cache here.
        public static bool CleanCache()
        {
            return true;
        }
    }

    public static class Resources
    {
        /// No Resources folder exists: nothing is found.
        public static Object Load(string path)
        {
            return null;
        }

        public static Object Load(string path, Type systemTypeInstance)
        {
            return null;
        }

        public static AsyncOperation UnloadUnusedAssets()
        {
            return new AsyncOperation();
        }
    }

    public class AsyncOperation
    {
    }

    /// Seedable: a test sets Random.seed for a repeatable run.
    public static class Random
    {
        static System.Random s_random = new System.Random();
        static int s_seed;

        public static int seed
        {
            get { return s_seed; }
            set
            {
                s_seed = value;
                s_random = new System.Random(value);
            }
        }

        /// min inclusive, max exclusive (min when max <= min).
        public static int Range(int min, int max)
        {
            return max <= min ? min : s_random.Next(min, max);
        }

        /// min and max inclusive.
        public static float Range(float min, float max)
        {
            return min + (float)s_random.NextDouble() * (max - min);
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }
}
