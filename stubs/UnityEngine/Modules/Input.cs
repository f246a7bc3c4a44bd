// Stand-in for UnityEngine's Input, Gyroscope, Touch and KeyCode (replacement for the Unity engine): reports only what InputFeed gives.
using System.Collections.Generic;
using UnityEngine.StandIn;

namespace UnityEngine
{
    public enum TouchPhase
    {
        Began = 0,
        Moved = 1,
        Stationary = 2,
        Ended = 3,
        Canceled = 4
    }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public TouchPhase phase { get; set; }
        public int tapCount { get; set; }
    }

    public class Gyroscope
    {
        public bool enabled { get; set; }
        public float updateInterval { get; set; } = 0.0166f;
        public Vector3 gravity { get; internal set; }
        public Vector3 rotationRate { get; internal set; }
        public Vector3 rotationRateUnbiased { get; internal set; }
        public Vector3 userAcceleration { get; internal set; }
        public Quaternion attitude { get; internal set; } = Quaternion.identity;
    }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> Held = new HashSet<KeyCode>();
        internal static readonly HashSet<KeyCode> Down = new HashSet<KeyCode>();
        internal static readonly HashSet<KeyCode> Up = new HashSet<KeyCode>();
        internal static readonly bool[] MouseHeld = new bool[7];
        internal static readonly bool[] MouseDown = new bool[7];
        internal static readonly bool[] MouseUp = new bool[7];
        internal static readonly Dictionary<string, float> Axes = new Dictionary<string, float>();
        internal static readonly List<Touch> Touches = new List<Touch>();
        internal static Gyroscope s_Gyro = new Gyroscope();

        public static Vector3 mousePosition { get; internal set; }
        public static Vector3 acceleration { get; internal set; }
        public static bool multiTouchEnabled { get; set; } = true;

        public static Gyroscope gyro
        {
            get { return s_Gyro; }
        }

        public static bool anyKey
        {
            get { return Held.Count > 0 || System.Array.IndexOf(MouseHeld, true) >= 0; }
        }

        public static bool anyKeyDown
        {
            get { return Down.Count > 0 || System.Array.IndexOf(MouseDown, true) >= 0; }
        }

        public static bool GetKey(KeyCode key) { return Held.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return Down.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return Up.Contains(key); }
        public static bool GetMouseButton(int button) { return button >= 0 && button < MouseHeld.Length && MouseHeld[button]; }
        public static bool GetMouseButtonDown(int button) { return button >= 0 && button < MouseDown.Length && MouseDown[button]; }
        public static bool GetMouseButtonUp(int button) { return button >= 0 && button < MouseUp.Length && MouseUp[button]; }

        public static float GetAxis(string axisName)
        {
            // An axis that InputFeed never set reads 0 here, while Unity throws an
            // ArgumentException for an axis not defined in the input settings.
            return Axes.TryGetValue(axisName, out float v) ? v : 0f;
        }

        public static float GetAxisRaw(string axisName)
        {
            // Gives the same value as GetAxis; in Unity, GetAxisRaw skips the smoothing that
            // GetAxis applies to keyboard and joystick axes.
            return GetAxis(axisName);
        }

        public static int touchCount
        {
            get { return Touches.Count; }
        }

        public static Touch GetTouch(int index)
        {
            return Touches[index];
        }
    }

    public enum KeyCode
    {
        None = 0,
        Backspace = 8,
        Tab = 9,
        Clear = 12,
        Return = 13,
        Pause = 19,
        Escape = 27,
        Space = 32,
        Alpha0 = 48, Alpha1 = 49, Alpha2 = 50, Alpha3 = 51, Alpha4 = 52,
        Alpha5 = 53, Alpha6 = 54, Alpha7 = 55, Alpha8 = 56, Alpha9 = 57,
        A = 97, B = 98, C = 99, D = 100, E = 101, F = 102, G = 103, H = 104, I = 105, J = 106, K = 107, L = 108, M = 109,
        N = 110, O = 111, P = 112, Q = 113, R = 114, S = 115, T = 116, U = 117, V = 118, W = 119, X = 120, Y = 121, Z = 122,
        Delete = 127,
        UpArrow = 273,
        DownArrow = 274,
        RightArrow = 275,
        LeftArrow = 276,
        Insert = 277,
        Home = 278,
        End = 279,
        PageUp = 280,
        PageDown = 281,
        F1 = 282, F2 = 283, F3 = 284, F4 = 285, F5 = 286, F6 = 287, F7 = 288, F8 = 289, F9 = 290, F10 = 291, F11 = 292, F12 = 293,
        RightShift = 303,
        LeftShift = 304,
        RightControl = 305,
        LeftControl = 306,
        RightAlt = 307,
        LeftAlt = 308,
        Mouse0 = 323,
        Mouse1 = 324,
        Mouse2 = 325
    }
}
