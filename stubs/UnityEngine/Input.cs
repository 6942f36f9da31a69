// Stand-in for UnityEngine.Input, Touch, TouchPhase and KeyCode. No input device is attached to
// the stand-in: no button is down and the mouse rests at (0, 0); a key is down only in the frame
// after a test or the start program presses it (PressKey), and the screen is touched only in the
// frame after they put fingers on it (TouchScreen).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        static Touch[] _touches = new Touch[0];
        static int _touchFrame = -1;

        static Touch[] Current { get { return _touchFrame == Time.frameCount ? _touches : new Touch[0]; } }

        public static int touchCount { get { return Current.Length; } }

        public static Touch[] touches { get { return (Touch[])Current.Clone(); } }

        public static Touch GetTouch(int index)
        {
            Touch[] current = Current;
            if (index < 0 || index >= current.Length) throw new ArgumentException("Index out of bounds.");
            return current[index];
        }

        public static Vector3 mousePosition { get { return Vector3.zero; } }

        public static bool GetKey(KeyCode key) { return false; }

        public static bool GetKeyDown(KeyCode key)
        {
            return _keyDownFrames.TryGetValue(key, out int frame) && frame == Time.frameCount;
        }

        static readonly Dictionary<KeyCode, int> _keyDownFrames = new Dictionary<KeyCode, int>();

        // A key pressed now is down (GetKeyDown) during the next frame the pump runs.
        internal static void PressKey(KeyCode key)
        {
            _keyDownFrames[key] = Time.frameCount + 1;
        }

        // Fingers put on the screen now are its touches during the next frame the pump runs.
        internal static void TouchScreen(params Touch[] touches)
        {
            _touches = touches;
            _touchFrame = Time.frameCount + 1;
        }

        public static bool GetMouseButtonDown(int button) { return false; }
    }

    public struct Touch
    {
        public int fingerId { get; set; }

        public Vector2 position { get; set; }

        public Vector2 deltaPosition { get; set; }

        public TouchPhase phase { get; set; }
    }

    public enum TouchPhase
    {
        Began = 0,
        Moved = 1,
        Ended = 3,
        Canceled = 4
    }

    public enum KeyCode
    {
        Escape = 27,
        Space = 32,
        Alpha1 = 49,
        Alpha2 = 50,
        Alpha3 = 51,
        J = 106,
        R = 114,
        T = 116
    }
}
