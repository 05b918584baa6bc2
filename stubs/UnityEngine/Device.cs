// Stand-in for the Unity engine: the device as a desktop player with the keys that the start holds; no mouse, touch screen, location or vibration.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public struct Resolution
    {
        public int width { get; set; }
        public int height { get; set; }
    }

    public static class Screen
    {
        public static int width { get; internal set; } = 1280;
        public static int height { get; internal set; } = 720;
        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
        public static Resolution currentResolution { get { return new Resolution { width = width, height = height }; } }
        public static Resolution[] resolutions { get { return new[] { currentResolution }; } }
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public static class SystemInfo
    {
        public static string deviceModel { get { return "Desktop"; } }
        public static int systemMemorySize { get { return (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes >> 20); } }
        public static int processorFrequency { get { return 0; } }
        public static int processorCount { get { return Environment.ProcessorCount; } }
    }

    public static class Handheld
    {
        public static void Vibrate() { }
    }

    public enum KeyCode
    {
        None = 0, Backspace = 8, Escape = 27, Slash = 47, Alpha1 = 49, Alpha2 = 50, Alpha3 = 51, Alpha4 = 52, Alpha5 = 53, Alpha6 = 54, BackQuote = 96,
        B = 98, C = 99, F = 102, G = 103, H = 104, I = 105, J = 106, K = 107, L = 108, M = 109, N = 110, O = 111, P = 112, R = 114, T = 116,
        V = 118, W = 119, X = 120, Y = 121, Z = 122, Keypad0 = 256, Keypad1 = 257, Keypad2 = 258, Keypad3 = 259, Keypad4 = 260, Keypad5 = 261,
        Keypad6 = 262, Keypad7 = 263, Keypad8 = 264, Keypad9 = 265, UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276, F8 = 289, LeftShift = 304,
        LeftCommand = 310, Mouse0 = 323
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    public enum LocationServiceStatus { Stopped, Initializing, Running, Failed }

    public struct LocationInfo
    {
        public float latitude { get; internal set; }
        public float longitude { get; internal set; }
    }

    // No location device: starting the service fails.
    public class LocationService
    {
        public bool isEnabledByUser { get { return false; } }
        public LocationServiceStatus status { get; private set; }
        public LocationInfo lastData { get { return new LocationInfo(); } }
        public void Start() { status = LocationServiceStatus.Failed; }
        public void Stop() { status = LocationServiceStatus.Stopped; }
    }

    // The keys that the start holds down, a number of frames each (no mouse or touch reaches the stand-in).
    public static class Input
    {
        public static readonly LocationService location = new LocationService();
        static readonly Dictionary<KeyCode, int> held = new Dictionary<KeyCode, int>();  // frames each key stays down
        static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
        public static bool anyKey { get { return pressed.Count > 0; } }
        public static bool anyKeyDown { get { return down.Count > 0; } }
        public static Vector3 mousePosition { get { return Vector3.zero; } }
        public static int touchCount { get { return 0; } }
        public static Touch GetTouch(int index) { throw new ArgumentException("Index out of bounds."); }
        public static bool GetKey(KeyCode key) { return pressed.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return up.Contains(key); }

        // Holds the key down from the next frame on, for that many frames; it is let go on the frame after.
        public static void Hold(KeyCode key, int frames) { held[key] = frames; }

        // At the start of each frame: a key goes down on its first held frame and up on the frame after its last.
        internal static void NextFrame()
        {
            down.Clear();
            up.Clear();
            foreach (var key in held.Keys.ToArray())
            {
                if (held[key]-- > 0) { if (pressed.Add(key)) down.Add(key); continue; }
                held.Remove(key);
                if (pressed.Remove(key)) up.Add(key);
            }
        }

        internal static void Reset() { held.Clear(); pressed.Clear(); down.Clear(); up.Clear(); }
        public static bool GetMouseButton(int button) { return false; }
        public static bool GetMouseButtonDown(int button) { return false; }
        public static bool GetMouseButtonUp(int button) { return false; }
    }
}
