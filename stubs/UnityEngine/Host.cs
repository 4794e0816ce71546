/*
 * Stand-in of the Unity engine (not the engine itself): the host's state. Screen size, the clock
 * and the input are set by the caller that plays the host; GetKeyDown and anyKeyDown hold only
 * from the SetKey that presses a key to the next EndFrame.
 */
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Screen
    {
        public static int width { get; set; }
        public static int height { get; set; }
    }

    public static class Time
    {
        /// <summary>
        /// Seconds, advanced by the host so that runs repeat exactly.
        /// </summary>
        public static float realtimeSinceStartup { get; set; }
    }

    public static class Input
    {
        private static readonly HashSet<KeyCode> _held = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> _pressed = new HashSet<KeyCode>();
        private static readonly bool[] _buttons = new bool[3];
        private static readonly Dictionary<string, float> _axes = new Dictionary<string, float>();

        public static bool simulateMouseWithTouches { get; set; } = true;
        public static bool mousePresent { get; set; } = true;

        /// <summary>
        /// Pixels from the bottom-left corner of the screen.
        /// </summary>
        public static Vector3 mousePosition { get; set; }

        public static bool GetMouseButton(int button) { return _buttons[button]; }

        public static void SetMouseButton(int button, bool down) { _buttons[button] = down; }

        public static float GetAxis(string axisName)
        {
            float value;
            return _axes.TryGetValue(axisName, out value) ? value : 0f;
        }

        public static void SetAxis(string axisName, float value) { _axes[axisName] = value; }

        public static bool GetKey(KeyCode key) { return _held.Contains(key); }

        public static bool GetKeyDown(KeyCode key) { return _pressed.Contains(key); }

        public static bool anyKeyDown { get { return _pressed.Count > 0; } }

        public static void SetKey(KeyCode key, bool down)
        {
            if (down)
            {
                if (_held.Add(key)) _pressed.Add(key);
            }
            else
            {
                _held.Remove(key);
            }
        }

        /// <summary>
        /// Ends the frame: keys pressed in it no longer count as going down.
        /// </summary>
        public static void EndFrame() { _pressed.Clear(); }

        /// <summary>
        /// Releases every key and button and clears the axes, as at the start of a new run.
        /// </summary>
        public static void Reset()
        {
            _held.Clear();
            _pressed.Clear();
            Array.Clear(_buttons);
            _axes.Clear();
            mousePosition = Vector3.zero;
            mousePresent = true;
        }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }

        public static void LogError(object message) { Console.Error.WriteLine(message); }
    }
}
