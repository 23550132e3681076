// Stand-in for UnityEngine.Input, Touch and KeyCode (Unity engine): no device is read. Input reports
// the state held in its internal fields, which the player sets from typed commands for a frame.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        // Keys released this frame.
        internal static readonly HashSet<KeyCode> keysUp = new HashSet<KeyCode>();

        // Mouse buttons (0 = left, a tap) released this frame.
        internal static readonly HashSet<int> mouseButtonsUp = new HashSet<int>();

        // The fingers on the screen this frame.
        internal static readonly List<Touch> touches = new List<Touch>();

        // Whether the device has a touch screen.
        internal static bool touchScreen = false;

        public static bool touchSupported
        {
            get { return touchScreen; }
        }

        public static int touchCount
        {
            get { return touches.Count; }
        }

        public static Touch GetTouch(int index)
        {
            return touches[index];
        }

        public static bool GetKeyUp(KeyCode key)
        {
            return keysUp.Contains(key);
        }

        public static bool GetMouseButtonUp(int button)
        {
            return mouseButtonsUp.Contains(button);
        }
    }

    public struct Touch
    {
        public Vector2 position { get; set; }

        public Vector2 deltaPosition { get; set; }
    }

    // The keys the game names; Escape is Android's back button.
    public enum KeyCode
    {
        Escape,
        E,
        Q,
        R,
        W
    }
}
