// Stand-in for Unity: Input, Touch, TouchPhase and KeyCode as src reads them; the host sets keys for
// one frame (cleared after FrameLoop.Step). Its taps reach NGUI listeners, not the mouse or touches,
// so no button or touch is ever down. Leaves out axes, held keys, accelerometer and the rest.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        static HashSet<KeyCode> keysDown = new HashSet<KeyCode>();

        /// Screen pixels; set by the host, kept between frames.
        public static Vector3 mousePosition { get; set; }

        public static int touchCount
        {
            get { return 0; }
        }

        public static Touch GetTouch(int index)
        {
            throw new System.ArgumentOutOfRangeException("index");
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return keysDown.Contains(key);
        }

        public static bool GetMouseButtonDown(int button)
        {
            return false;
        }

        public static bool GetMouseButtonUp(int button)
        {
            return false;
        }

        // ---- host side (not Unity API): state for the next frame ----

        public static void SetKeyDown(KeyCode key)
        {
            keysDown.Add(key);
        }

        internal static void EndFrame()
        {
            keysDown.Clear();
        }
    }

    public struct Touch
    {
        public TouchPhase phase { get; }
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
