// Stand-in for UnityEngine.Input: answers what the host holds this frame (keys, mouse buttons, axes, mouse
// position). Held state persists until the host changes it; "Down"/"Up" compare with the previous frame.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Input
    {
        static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        static HashSet<KeyCode> prevKeys = new HashSet<KeyCode>();
        static readonly bool[] mouse = new bool[7];
        static bool[] prevMouse = new bool[7];
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        public static Vector3 mousePosition { get; private set; }

        // ---- host side -----------------------------------------------------------------------------------------

        public static void SetKey(KeyCode k, bool held)
        {
            if (held) keys.Add(k); else keys.Remove(k);
        }

        /// <summary>A Unity key name ("joystick 1 button 0"); other names are not held.</summary>
        public static void SetKey(string name, bool held)
        {
            if (TryKeyCode(name, out KeyCode k)) SetKey(k, held);
        }

        public static void SetMouseButton(int button, bool held) => mouse[button] = held;
        public static void SetAxis(string name, float value) => axes[name] = value;
        public static void SetMousePosition(Vector3 p) => mousePosition = p;

        internal static void EndFrame()
        {
            prevKeys = new HashSet<KeyCode>(keys);
            prevMouse = (bool[])mouse.Clone();
        }

        internal static void Reset()
        {
            keys.Clear();
            Array.Clear(mouse, 0, mouse.Length);
            axes.Clear();
            prevKeys.Clear();
            prevMouse = new bool[7];
            mousePosition = Vector3.zero;
        }

        // ---- game side -----------------------------------------------------------------------------------------

        public static bool GetKey(KeyCode k) => keys.Contains(k);
        public static bool GetKeyDown(KeyCode k) => keys.Contains(k) && !prevKeys.Contains(k);

        /// <summary>
        /// An unknown key name gives false here, whereas Unity throws an ArgumentException for it.
        /// </summary>
        public static bool GetKeyDown(string name) => TryKeyCode(name, out KeyCode k) && GetKeyDown(k);

        public static bool GetMouseButton(int button) => mouse[button];
        public static bool GetMouseButtonDown(int button) => mouse[button] && !prevMouse[button];
        public static bool GetMouseButtonUp(int button) => !mouse[button] && prevMouse[button];

        /// <summary>Any key or mouse button held.</summary>
        public static bool anyKey => keys.Count > 0 || mouse.Any(b => b);

        /// <summary>Any key or mouse button pressed this frame.</summary>
        public static bool anyKeyDown
        {
            get
            {
                if (keys.Any(k => !prevKeys.Contains(k))) return true;
                for (int i = 0; i < mouse.Length; i++) if (mouse[i] && !prevMouse[i]) return true;
                return false;
            }
        }

        /// <summary>The value the host set; "Horizontal"/"Vertical" otherwise follow WASD and the arrow keys (no smoothing).</summary>
        public static float GetAxis(string axisName)
        {
            if (axes.TryGetValue(axisName, out float v) && v != 0f) return v;
            switch (axisName)
            {
                case "Horizontal":
                    return (GetKey(KeyCode.D) || GetKey(KeyCode.RightArrow) ? 1f : 0f) - (GetKey(KeyCode.A) || GetKey(KeyCode.LeftArrow) ? 1f : 0f);
                case "Vertical":
                    return (GetKey(KeyCode.W) || GetKey(KeyCode.UpArrow) ? 1f : 0f) - (GetKey(KeyCode.S) || GetKey(KeyCode.DownArrow) ? 1f : 0f);
            }
            return 0f;
        }

        // ---- key names -----------------------------------------------------------------------------------------

        static bool TryKeyCode(string name, out KeyCode k)
        {
            string n = name.Trim().ToLowerInvariant();
            return Enum.TryParse(n.Replace(" ", ""), true, out k) && Enum.IsDefined(typeof(KeyCode), k) && !int.TryParse(n, out _);
        }
    }

    /// <summary>
    /// Only these few of Unity's key codes exist here, so any other key can be neither set nor
    /// read.
    /// </summary>
    public enum KeyCode
    {
        Escape = 27, Space = 32,
        Alpha1 = 49, Alpha2, Alpha3,
        A = 97, D = 100, F = 102, G, M = 109, N, Q = 113, S = 115, T, W = 119,
        Keypad1 = 257, Keypad2, Keypad3,
        UpArrow = 273, DownArrow, RightArrow, LeftArrow,
        F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10,
        RightControl = 305, LeftControl,
        Joystick1Button0 = 350, Joystick1Button1,
    }
}
