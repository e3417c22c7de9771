// Stand-in for the Unity engine: stored settings, keys, the log and quitting.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>Kept for the run.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, int> values = new Dictionary<string, int>();

        public static int GetInt(string key) { return values.GetValueOrDefault(key); }
        public static void SetInt(string key, int value) { values[key] = value; }
        public static bool HasKey(string key) { return values.ContainsKey(key); }
    }

    public enum KeyCode { A, S, D, F, G, H, J }

    public static class Input
    {
        /// <summary>For the start: the keys it holds down.</summary>
        public static readonly HashSet<KeyCode> heldKeys = new HashSet<KeyCode>();

        public static bool GetKey(KeyCode key) { return heldKeys.Contains(key); }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.Error.WriteLine(message); }
    }

    public static class Application
    {
        public static event Action quitting;

        public static void Quit() { quitting?.Invoke(); }
    }
}
