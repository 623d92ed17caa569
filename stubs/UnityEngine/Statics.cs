// Stand-in for the Unity 4 engine, not Unity itself: input, screen, time, randomness, logging and
// PlayerPrefs, set and read by the console player.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public enum KeyCode { None, Escape = 27 }

    // Input that the player gives for one frame; the mouse stays where the last click put it.
    public static class Input
    {
        internal static bool mouseDown;
        internal static KeyCode keyDown;

        public static Vector3 mousePosition { get; internal set; }

        /// <summary>
        /// Only the left button, 0, can be down here; Unity also reports the right and middle
        /// buttons.
        /// </summary>
        public static bool GetMouseButtonDown(int button) { return button == 0 && mouseDown; }

        public static bool GetKeyDown(KeyCode key) { return key != KeyCode.None && key == keyDown; }

        internal static void Clear()
        {
            mouseDown = false;
            keyDown = KeyCode.None;
        }
    }

    public static class Screen
    {
        public static int width { get; internal set; }

        public static int height { get; internal set; }
    }

    public static class Time
    {
        /// <summary>
        /// Time is fixed at 1/60 second per frame, and time is the frame count over 60, so both
        /// follow frames rather than the clock as in Unity.
        /// </summary>
        public static float deltaTime { get { return 1f / 60; } }

        public static float time { get { return Engine.frame / 60f; } }
    }

    public static class Random
    {
        static readonly System.Random generator = new System.Random();

        public static int Range(int min, int max) { return generator.Next(min, max); }

        // Both bounds included.
        public static float Range(float min, float max) { return min + (max - min) * generator.Next(0, 1000001) / 1000000f; }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
    }

    // Kept in a plain text file, one key=value a line.
    public static class PlayerPrefs
    {
        static string path;
        static Dictionary<string, string> values = new Dictionary<string, string>();

        internal static void Open(string file)
        {
            path = file;
            values = File.Exists(file)
                ? File.ReadAllLines(file).Select(line => line.Split('=', 2)).Where(pair => pair.Length == 2).ToDictionary(pair => pair[0], pair => pair[1])
                : new Dictionary<string, string>();
        }

        public static float GetFloat(string key, float defaultValue)
        {
            return values.TryGetValue(key, out var text) && float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out var value) ? value : defaultValue;
        }

        public static int GetInt(string key, int defaultValue)
        {
            return values.TryGetValue(key, out var text) && int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out var value) ? value : defaultValue;
        }

        public static void SetFloat(string key, float value) { values[key] = value.ToString(CultureInfo.InvariantCulture); }

        public static void SetInt(string key, int value) { values[key] = value.ToString(CultureInfo.InvariantCulture); }

        public static void Save() { File.WriteAllLines(path, values.Select(pair => pair.Key + "=" + pair.Value)); }
    }
}
