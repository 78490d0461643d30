// Stand-in for Unity: Input, Touch, TouchPhase and KeyCode as src reads them; the host sets keys and the
// left mouse button's going down or up for one frame (cleared after FrameLoop.Step), and the mouse
// position. Its taps reach NGUI listeners, not the mouse; no touch is ever down. Leaves out axes, held
// keys, the other buttons, accelerometer and the rest.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        static HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        static bool mouseDown;
        static bool mouseUp;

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
            return button == 0 && mouseDown;
        }

        public static bool GetMouseButtonUp(int button)
        {
            return button == 0 && mouseUp;
        }

        // ---- host side (not Unity API): state for the next frame ----

        public static void SetKeyDown(KeyCode key)
        {
            keysDown.Add(key);
        }

        /// The left button goes down, or up, in the next frame.
        public static void SetMouseButton(bool down, bool up)
        {
            mouseDown = down;
            mouseUp = up;
        }

        internal static void EndFrame()
        {
            keysDown.Clear();
            mouseDown = false;
            mouseUp = false;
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
