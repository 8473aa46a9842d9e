// Stand-in for UnityEngine's Input and KeyCode, written from src/'s callers.
// The host feeds it each frame (Press/Release/SetMousePosition/MoveMouse/Type, then EndFrame after the frame);
// button and axis names map to keys through the game's input settings file (src/ProjectSettings/InputManager.json).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0,
        Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32, Delete = 127,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        UpArrow = 273, DownArrow, RightArrow, LeftArrow, Insert, Home, End, PageUp, PageDown,
        F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
        RightShift = 303, LeftShift, RightControl, LeftControl, RightAlt, LeftAlt,
        Mouse0 = 323, Mouse1, Mouse2, Mouse3, Mouse4, Mouse5, Mouse6,
    }

    public static class Input
    {
        // One entry of the settings file: a button or axis name with its keys (several entries may share a name).
        private class Axis
        {
            public string name;
            public List<string> positive = new List<string>();
            public List<string> negative = new List<string>();
            public int mouseAxis = -1;          // 0 = x, 1 = y: a mouse-movement axis
            public float sensitivity = 1f;
        }

        private static readonly Dictionary<string, List<Axis>> axes = new Dictionary<string, List<Axis>>();
        private static readonly HashSet<string> held = new HashSet<string>();
        private static readonly HashSet<string> down = new HashSet<string>();
        private static readonly HashSet<string> up = new HashSet<string>();
        private static float mouseDX, mouseDY;
        private static Vector3 mousePos;
        private static string typed = string.Empty;

        // ---- fed by the host ----

        /// <summary>Reads the button/axis names and their keys from the game's input settings file; nothing is held.</summary>
        public static void LoadSettings(string path)
        {
            ResetInputAxes();
            mousePos = default(Vector3);
            axes.Clear();
            using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(path)))
            {
                foreach (JsonElement e in doc.RootElement.GetProperty("axes").EnumerateArray())
                {
                    Axis a = new Axis { name = e.GetProperty("name").GetString() };
                    JsonElement v;
                    if (e.TryGetProperty("positive", out v)) foreach (JsonElement k in v.EnumerateArray()) a.positive.Add(KeyName(k.GetString()));
                    if (e.TryGetProperty("negative", out v)) foreach (JsonElement k in v.EnumerateArray()) a.negative.Add(KeyName(k.GetString()));
                    if (e.TryGetProperty("mouseAxis", out v)) a.mouseAxis = v.GetInt32();
                    if (e.TryGetProperty("sensitivity", out v)) a.sensitivity = v.GetSingle();
                    List<Axis> list;
                    if (!axes.TryGetValue(a.name, out list)) axes[a.name] = list = new List<Axis>();
                    list.Add(a);
                }
            }
        }

        /// <summary>Presses a key ("e", "left shift", "E", "LeftShift", "mouse 0", "Mouse0") or a button/axis name
        /// from the settings ("Attack", "Interact": its first positive key). It stays held until Release.</summary>
        public static void Press(string keyOrButtonOrMouse)
        {
            string k = Resolve(keyOrButtonOrMouse);
            if (held.Add(k)) down.Add(k);
        }

        public static void Release(string keyOrButtonOrMouse)
        {
            string k = Resolve(keyOrButtonOrMouse);
            if (held.Remove(k)) up.Add(k);
        }

        public static void Press(KeyCode key) { Press(KeyName(key)); }
        public static void Release(KeyCode key) { Release(KeyName(key)); }

        public static void SetMousePosition(Vector3 position) { mousePos = position; }

        /// <summary>Mouse movement in pixels for this frame: feeds the "Mouse X"/"Mouse Y" axes (times their sensitivity).</summary>
        public static void MoveMouse(float dx, float dy) { mouseDX += dx; mouseDY += dy; }

        /// <summary>Text typed this frame (Input.inputString).</summary>
        public static void Type(string text) { typed += text; }

        /// <summary>Called by the host after each frame: clears the Down/Up flags, the mouse deltas and inputString.</summary>
        public static void EndFrame()
        {
            down.Clear();
            up.Clear();
            mouseDX = mouseDY = 0f;
            typed = string.Empty;
        }

        // ---- read by the game ----

        public static Vector3 mousePosition { get { return mousePos; } }
        public static string inputString { get { return typed; } }
        public static bool anyKey { get { return held.Count > 0 || typed.Length > 0; } }
        public static bool anyKeyDown { get { return down.Count > 0 || typed.Length > 0; } }

        public static bool GetKey(KeyCode key) { return held.Contains(KeyName(key)); }
        public static bool GetKeyDown(KeyCode key) { return down.Contains(KeyName(key)); }
        public static bool GetKeyUp(KeyCode key) { return up.Contains(KeyName(key)); }
        public static bool GetKey(string name) { return held.Contains(KeyName(name)); }
        public static bool GetKeyDown(string name) { return down.Contains(KeyName(name)); }
        public static bool GetKeyUp(string name) { return up.Contains(KeyName(name)); }

        public static bool GetMouseButton(int button) { return held.Contains("mouse " + button); }
        public static bool GetMouseButtonDown(int button) { return down.Contains("mouse " + button); }
        public static bool GetMouseButtonUp(int button) { return up.Contains("mouse " + button); }

        public static bool GetButton(string buttonName) { return AnyKeyOf(buttonName, held); }
        public static bool GetButtonDown(string buttonName) { return AnyKeyOf(buttonName, down); }
        public static bool GetButtonUp(string buttonName) { return AnyKeyOf(buttonName, up); }

        public static float GetAxis(string axisName) { return GetAxisRaw(axisName); }

        public static float GetAxisRaw(string axisName)
        {
            float value = 0f;
            foreach (Axis a in Find(axisName))
            {
                float v;
                if (a.mouseAxis >= 0) v = (a.mouseAxis == 0 ? mouseDX : mouseDY) * a.sensitivity;
                else v = (HeldAny(a.positive) ? 1f : 0f) - (HeldAny(a.negative) ? 1f : 0f);
                if (Math.Abs(v) > Math.Abs(value)) value = v;
            }
            return value;
        }

        /// <summary>Releases everything.</summary>
        public static void ResetInputAxes()
        {
            held.Clear();
            EndFrame();
        }

        // ---- names ----

        private static List<Axis> Find(string name)
        {
            List<Axis> list;
            if (!axes.TryGetValue(name, out list)) throw new ArgumentException("Input Button " + name + " is not setup.");
            return list;
        }

        private static bool AnyKeyOf(string buttonName, HashSet<string> set)
        {
            foreach (Axis a in Find(buttonName))
                foreach (string k in a.positive)
                    if (set.Contains(k)) return true;
            return false;
        }

        private static bool HeldAny(List<string> keys)
        {
            foreach (string k in keys) if (held.Contains(k)) return true;
            return false;
        }

        // A key, KeyCode name or button name, as the key name that Press/GetKey share.
        private static string Resolve(string name)
        {
            List<Axis> list;
            if (axes.TryGetValue(name, out list))
                foreach (Axis a in list)
                    if (a.positive.Count > 0) return a.positive[0];
            return KeyName(name);
        }

        // Key names as the string forms of GetKey use them: "a", "1", "f6", "up", "left shift", "escape", "mouse 0".
        private static string KeyName(string name)
        {
            KeyCode code;
            if (name.Length > 1 && char.IsLetter(name[0]) && Enum.TryParse(name, false, out code)) return KeyName(code);
            return name.ToLowerInvariant();
        }

        public static string KeyName(KeyCode key)
        {
            if (key >= KeyCode.A && key <= KeyCode.Z) return ((char)('a' + (key - KeyCode.A))).ToString();
            if (key >= KeyCode.Alpha0 && key <= KeyCode.Alpha9) return ((char)('0' + (key - KeyCode.Alpha0))).ToString();
            if (key >= KeyCode.F1 && key <= KeyCode.F12) return "f" + (1 + (key - KeyCode.F1));
            if (key >= KeyCode.Mouse0 && key <= KeyCode.Mouse6) return "mouse " + (key - KeyCode.Mouse0);
            switch (key)
            {
                case KeyCode.UpArrow: return "up";
                case KeyCode.DownArrow: return "down";
                case KeyCode.LeftArrow: return "left";
                case KeyCode.RightArrow: return "right";
                case KeyCode.RightShift: return "right shift";
                case KeyCode.LeftShift: return "left shift";
                case KeyCode.RightControl: return "right ctrl";
                case KeyCode.LeftControl: return "left ctrl";
                case KeyCode.RightAlt: return "right alt";
                case KeyCode.LeftAlt: return "left alt";
                case KeyCode.PageUp: return "page up";
                case KeyCode.PageDown: return "page down";
                case KeyCode.None: return "none";
                default: return key.ToString().ToLowerInvariant();
            }
        }
    }
}
