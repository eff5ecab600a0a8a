// Stand-in for UnityEngine.Time, Input (with stand-in setters for the host), KeyCode, Touch, Screen.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Time
    {
        internal static double t, ut;

        public static float time { get { return (float)t; } }
        public static float realtimeSinceStartup { get { return (float)ut; } }
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float timeScale { get; set; } = 1f;
        public static int frameCount { get; private set; }

        internal static void Advance(float dt)
        {
            frameCount++;
            unscaledDeltaTime = dt;
            deltaTime = dt * timeScale;
            ut += dt;
            t += deltaTime;
        }

        internal static void Reset()
        {
            t = ut = 0;
            deltaTime = unscaledDeltaTime = 0f;
            timeScale = 1f;
            frameCount = 0;
        }
    }

    // Input set by the host before a Frame is seen during that frame; key-downs last one frame.
    public static class Input
    {
        static readonly HashSet<KeyCode> down = new HashSet<KeyCode>(), held = new HashSet<KeyCode>(), once = new HashSet<KeyCode>();
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        public static Vector3 mousePosition { get; private set; }
        // The host has no touch screen: there are no touches.
        public static int touchCount { get { return 0; } }
        public static Touch GetTouch(int index) { throw new ArgumentOutOfRangeException(nameof(index)); }
        public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
        public static bool GetMouseButtonDown(int button) { return GetKeyDown(KeyCode.Mouse0 + button); }
        public static bool GetMouseButton(int button) { return held.Contains(KeyCode.Mouse0 + button); }
        // Unity's default axes: Horizontal is A/D and the left/right arrows, Vertical W/S and up/down.
        public static float GetAxis(string axisName)
        {
            if (axes.TryGetValue(axisName, out var v)) return v;
            if (axisName == "Horizontal") return Keys(KeyCode.D, KeyCode.RightArrow) - Keys(KeyCode.A, KeyCode.LeftArrow);
            if (axisName == "Vertical") return Keys(KeyCode.W, KeyCode.UpArrow) - Keys(KeyCode.S, KeyCode.DownArrow);
            return 0f;
        }

        static float Keys(KeyCode a, KeyCode b) { return held.Contains(a) || held.Contains(b) ? 1f : 0f; }

        // stand-in API: the key (or KeyCode.Mouse0 + button) goes down for the next frame and up after it.
        public static void PressKey(KeyCode key) { HoldKey(key); once.Add(key); }
        // stand-in API: down in the next frame, held until ReleaseKey.
        public static void HoldKey(KeyCode key) { if (held.Add(key)) down.Add(key); }
        // stand-in API: no longer held from the next frame on.
        public static void ReleaseKey(KeyCode key) { held.Remove(key); }
        // stand-in API: mouse buttons (0 left, 1 right).
        public static void PressMouseButton(int button) { PressKey(KeyCode.Mouse0 + button); }
        public static void HoldMouseButton(int button) { HoldKey(KeyCode.Mouse0 + button); }
        public static void ReleaseMouseButton(int button) { ReleaseKey(KeyCode.Mouse0 + button); }
        // stand-in API: the pointer, in screen pixels (origin bottom left).
        public static void MovePointer(Vector3 position) { mousePosition = position; }
        // stand-in API: an axis value ("Horizontal", "Vertical") until changed.
        public static void SetAxis(string axisName, float value) { axes[axisName] = value; }

        internal static void EndFrame()
        {
            down.Clear();
            foreach (var k in once) held.Remove(k);
            once.Clear();
        }

        internal static void Reset()
        {
            EndFrame();
            held.Clear();
            axes.Clear();
            mousePosition = Vector3.zero;
        }
    }

    // The keys the game reads (the default axes included); Mouse0 + n is mouse button n.
    public enum KeyCode
    {
        Space, A, D, S, W,
        UpArrow, DownArrow, RightArrow, LeftArrow,
        LeftShift,
        Mouse0, Mouse1
    }

    public enum TouchPhase { Began }

    public struct Touch
    {
        public int fingerId { get; }
        public TouchPhase phase { get; }
    }

    public static class Screen
    {
        // stand-in API: the host sets the size in pixels.
        public static int width { get; set; } = 1080;
        public static int height { get; set; } = 1920;
        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }
}
