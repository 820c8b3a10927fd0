// Stand-in for Unity's engine API (UnityEngine.Input, KeyCode, Touch): plain state the host sets through
// UnityEngine.StandIn.Engine (a pressed key is down/up for that one frame).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1 = 49, Alpha2 = 50, Alpha3 = 51, Alpha4 = 52, Alpha5 = 53, Alpha6 = 54, Alpha7 = 55, Alpha8 = 56, Alpha9 = 57,
        A = 97, B = 98, C = 99, D = 100, E = 101, F = 102, G = 103, H = 104, I = 105, J = 106, K = 107, L = 108, M = 109,
        N = 110, O = 111, P = 112, Q = 113, R = 114, S = 115, T = 116, U = 117, V = 118, W = 119, X = 120, Y = 121, Z = 122,
        Delete = 127, UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276,
        F1 = 282, F2 = 283, F3 = 284, F4 = 285, F5 = 286, F6 = 287, F7 = 288, F8 = 289, F9 = 290, F10 = 291, F11 = 292, F12 = 293,
        RightShift = 303, LeftShift = 304, RightControl = 305, LeftControl = 306, RightAlt = 307, LeftAlt = 308,
        Mouse0 = 323, Mouse1 = 324, Mouse2 = 325, Menu = 319
    }

    public struct Touch
    {
        public Vector2 position { get; set; }
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> pressedThisFrame = new HashSet<KeyCode>();
        static readonly bool[] mouseDown = new bool[3], mouseUp = new bool[3], mouseHeld = new bool[3];

        public static Vector3 mousePosition { get; internal set; }
        internal static readonly List<Touch> touchList = new List<Touch>();
        public static int touchCount { get { return touchList.Count; } }

        public static bool GetKeyDown(KeyCode key) { return pressedThisFrame.Contains(key); }
        /// <summary>
        /// GetKeyUp and GetKey read the same set as GetKeyDown, so all three are true only on the
        /// frame Press was called. In Unity, GetKey stays true while a key is held, and GetKeyUp is
        /// true on the frame it is released.
        /// </summary>
        public static bool GetKeyUp(KeyCode key) { return pressedThisFrame.Contains(key); }
        public static bool GetKey(KeyCode key) { return pressedThisFrame.Contains(key); }

        public static bool GetMouseButtonDown(int button) { return mouseDown[button]; }
        public static bool GetMouseButtonUp(int button) { return mouseUp[button]; }

        internal static void SetMouseButton(int button, bool down)
        {
            if (down && !mouseHeld[button]) mouseDown[button] = true;
            if (!down && mouseHeld[button]) mouseUp[button] = true;
            mouseHeld[button] = down;
        }

        internal static void Press(KeyCode key) { pressedThisFrame.Add(key); }

        internal static void EndFrame()
        {
            pressedThisFrame.Clear();
            for (int i = 0; i < 3; i++) { mouseDown[i] = false; mouseUp[i] = false; }
        }

        internal static void Reset()
        {
            EndFrame();
            for (int i = 0; i < 3; i++) mouseHeld[i] = false;
            touchList.Clear();
            mousePosition = Vector3.zero;
        }
    }
}
