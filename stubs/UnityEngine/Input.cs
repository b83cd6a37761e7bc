// Stand-in for UnityEngine.Input: answers what the host holds this frame (keys, key names, mouse buttons, axes,
// mouse position). Held state persists until the host changes it; "Down"/"Up" compare with the previous frame.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Input
    {
        static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        static HashSet<KeyCode> prevKeys = new HashSet<KeyCode>();
        static readonly HashSet<string> namedKeys = new HashSet<string>();
        static HashSet<string> prevNamedKeys = new HashSet<string>();
        static readonly bool[] mouse = new bool[7];
        static bool[] prevMouse = new bool[7];
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        public static Vector3 mousePosition { get; private set; }

        // ---- host side -----------------------------------------------------------------------------------------

        public static void SetKey(KeyCode k, bool held)
        {
            if (k >= KeyCode.Mouse0 && k <= KeyCode.Mouse6) { SetMouseButton(k - KeyCode.Mouse0, held); return; }
            if (held) keys.Add(k); else keys.Remove(k);
        }

        /// <summary>A KeyCode name ("Space", "F5") or a Unity key name ("space", "left ctrl", "joystick 1 button 0").</summary>
        public static void SetKey(string name, bool held)
        {
            if (TryKeyCode(name, out KeyCode k)) { SetKey(k, held); return; }
            string n = name.Trim().ToLowerInvariant();
            if (held) namedKeys.Add(n); else namedKeys.Remove(n);
        }

        public static void SetMouseButton(int button, bool held) => mouse[button] = held;
        public static void SetAxis(string name, float value) => axes[name] = value;
        public static void SetMousePosition(Vector3 p) => mousePosition = p;

        /// <summary>Releases every key and button and zeroes the axes (the previous frame is kept, so "Up" fires next).</summary>
        public static void ClearAll()
        {
            keys.Clear();
            namedKeys.Clear();
            Array.Clear(mouse, 0, mouse.Length);
            axes.Clear();
        }

        internal static void EndFrame()
        {
            prevKeys = new HashSet<KeyCode>(keys);
            prevNamedKeys = new HashSet<string>(namedKeys);
            prevMouse = (bool[])mouse.Clone();
        }

        internal static void Reset()
        {
            ClearAll();
            prevKeys.Clear();
            prevNamedKeys.Clear();
            prevMouse = new bool[7];
            mousePosition = Vector3.zero;
        }

        // ---- game side -----------------------------------------------------------------------------------------

        public static bool GetKey(KeyCode k) => k >= KeyCode.Mouse0 && k <= KeyCode.Mouse6 ? mouse[k - KeyCode.Mouse0] : keys.Contains(k);
        public static bool GetKeyDown(KeyCode k) => k >= KeyCode.Mouse0 && k <= KeyCode.Mouse6 ? GetMouseButtonDown(k - KeyCode.Mouse0) : keys.Contains(k) && !prevKeys.Contains(k);
        public static bool GetKeyUp(KeyCode k) => k >= KeyCode.Mouse0 && k <= KeyCode.Mouse6 ? GetMouseButtonUp(k - KeyCode.Mouse0) : !keys.Contains(k) && prevKeys.Contains(k);

        public static bool GetKey(string name) => TryKeyCode(name, out KeyCode k) ? GetKey(k) : namedKeys.Contains(name.Trim().ToLowerInvariant());
        public static bool GetKeyDown(string name)
        {
            if (TryKeyCode(name, out KeyCode k)) return GetKeyDown(k);
            string n = name.Trim().ToLowerInvariant();
            return namedKeys.Contains(n) && !prevNamedKeys.Contains(n);
        }
        public static bool GetKeyUp(string name)
        {
            if (TryKeyCode(name, out KeyCode k)) return GetKeyUp(k);
            string n = name.Trim().ToLowerInvariant();
            return !namedKeys.Contains(n) && prevNamedKeys.Contains(n);
        }

        public static bool GetMouseButton(int button) => mouse[button];
        public static bool GetMouseButtonDown(int button) => mouse[button] && !prevMouse[button];
        public static bool GetMouseButtonUp(int button) => !mouse[button] && prevMouse[button];

        /// <summary>Any key, key name or mouse button held.</summary>
        public static bool anyKey => keys.Count > 0 || namedKeys.Count > 0 || mouse.Any(b => b);

        /// <summary>Any key, key name or mouse button pressed this frame.</summary>
        public static bool anyKeyDown
        {
            get
            {
                if (keys.Any(k => !prevKeys.Contains(k)) || namedKeys.Any(k => !prevNamedKeys.Contains(k))) return true;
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

        public static float GetAxisRaw(string axisName) => GetAxis(axisName);

        // ---- key names -----------------------------------------------------------------------------------------

        static readonly Dictionary<string, KeyCode> unityNames = new Dictionary<string, KeyCode>
        {
            { "left ctrl", KeyCode.LeftControl }, { "right ctrl", KeyCode.RightControl },
            { "left shift", KeyCode.LeftShift }, { "right shift", KeyCode.RightShift },
            { "left alt", KeyCode.LeftAlt }, { "right alt", KeyCode.RightAlt },
            { "up", KeyCode.UpArrow }, { "down", KeyCode.DownArrow }, { "left", KeyCode.LeftArrow }, { "right", KeyCode.RightArrow },
            { "enter", KeyCode.Return }, { "esc", KeyCode.Escape },
        };

        static bool TryKeyCode(string name, out KeyCode k)
        {
            string n = name.Trim().ToLowerInvariant();
            if (unityNames.TryGetValue(n, out k)) return true;
            if (n.Length == 1 && n[0] >= '0' && n[0] <= '9') { k = KeyCode.Alpha0 + (n[0] - '0'); return true; }
            if (n.Length == 3 && n[0] == '[' && n[2] == ']' && n[1] >= '0' && n[1] <= '9') { k = KeyCode.Keypad0 + (n[1] - '0'); return true; }
            return Enum.TryParse(n.Replace(" ", ""), true, out k) && Enum.IsDefined(typeof(KeyCode), k) && !int.TryParse(n, out _);
        }
    }

    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Clear = 12, Return = 13, Pause = 19, Escape = 27, Space = 32,
        Quote = 39, Comma = 44, Minus = 45, Period = 46, Slash = 47,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        Semicolon = 59, LeftBracket = 91, Backslash = 92, RightBracket = 93, BackQuote = 96,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Delete = 127,
        Keypad0 = 256, Keypad1, Keypad2, Keypad3, Keypad4, Keypad5, Keypad6, Keypad7, Keypad8, Keypad9,
        KeypadPeriod = 266, KeypadDivide, KeypadMultiply, KeypadMinus, KeypadPlus, KeypadEnter, KeypadEquals,
        UpArrow = 273, DownArrow, RightArrow, LeftArrow, Insert, Home, End, PageUp, PageDown,
        F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12, F13, F14, F15,
        Numlock = 300, CapsLock, ScrollLock, RightShift, LeftShift, RightControl, LeftControl, RightAlt, LeftAlt,
        Mouse0 = 323, Mouse1, Mouse2, Mouse3, Mouse4, Mouse5, Mouse6,
        JoystickButton0 = 330, JoystickButton1, JoystickButton2, JoystickButton3, JoystickButton4, JoystickButton5,
        JoystickButton6, JoystickButton7, JoystickButton8, JoystickButton9, JoystickButton10, JoystickButton11,
        JoystickButton12, JoystickButton13, JoystickButton14, JoystickButton15, JoystickButton16, JoystickButton17,
        JoystickButton18, JoystickButton19,
        Joystick1Button0 = 350, Joystick1Button1, Joystick1Button2, Joystick1Button3, Joystick1Button4, Joystick1Button5,
        Joystick1Button6, Joystick1Button7, Joystick1Button8, Joystick1Button9, Joystick1Button10, Joystick1Button11,
        Joystick1Button12, Joystick1Button13, Joystick1Button14, Joystick1Button15, Joystick1Button16, Joystick1Button17,
        Joystick1Button18, Joystick1Button19,
    }
}
