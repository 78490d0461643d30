// Stand-in for Unity: Input, Touch, TouchPhase and KeyCode as src reads them; the host sets the state
// for one frame (cleared after FrameLoop.Step). Leaves out axes, held keys, accelerometer and the rest.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        static HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        static HashSet<int> buttonsDown = new HashSet<int>();
        static HashSet<int> buttonsUp = new HashSet<int>();
        static List<Touch> touches = new List<Touch>();

        /// Screen pixels; set by the host, kept between frames.
        public static Vector3 mousePosition { get; set; }

        public static int touchCount
        {
            get { return touches.Count; }
        }

        public static Touch GetTouch(int index)
        {
            return touches[index];
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return keysDown.Contains(key);
        }

        public static bool GetMouseButtonDown(int button)
        {
            return buttonsDown.Contains(button);
        }

        public static bool GetMouseButtonUp(int button)
        {
            return buttonsUp.Contains(button);
        }

        // ---- host side (not Unity API): state for the next frame ----

        public static void SetKeyDown(KeyCode key)
        {
            keysDown.Add(key);
        }

        public static void SetMouseButtonDown(int button)
        {
            buttonsDown.Add(button);
        }

        public static void SetMouseButtonUp(int button)
        {
            buttonsUp.Add(button);
        }

        public static void AddTouch(TouchPhase phase)
        {
            touches.Add(new Touch { phase = phase });
        }

        internal static void EndFrame()
        {
            keysDown.Clear();
            buttonsDown.Clear();
            buttonsUp.Clear();
            touches.Clear();
        }

        internal static void Reset()
        {
            EndFrame();
            mousePosition = Vector3.zero;
        }
    }

    public struct Touch
    {
        public TouchPhase phase { get; internal set; }
    }

    public enum TouchPhase
    {
        Began,
        Moved,
        Stationary,
        Ended,
        Canceled
    }

    public enum KeyCode
    {
        None = 0,
        Escape = 27
    }
}
