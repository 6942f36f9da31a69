// Stand-in for UnityEngine.Input, Touch, TouchPhase and KeyCode. No input device is attached to
// the stand-in: there are no touches, no button is down and the mouse rests at (0, 0); a key is
// down only in the frame after a test or the start program presses it (PressKey).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        static readonly Touch[] _touches = new Touch[0];

        public static int touchCount { get { return _touches.Length; } }

        public static Touch[] touches { get { return (Touch[])_touches.Clone(); } }

        public static Touch GetTouch(int index)
        {
            if (index < 0 || index >= _touches.Length) throw new ArgumentException("Index out of bounds.");
            return _touches[index];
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

        public static bool GetMouseButtonDown(int button) { return false; }
    }

    public struct Touch
    {
        public int fingerId { get; }

        public Vector2 position { get; }

        public Vector2 deltaPosition { get; }

        public TouchPhase phase { get; }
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
