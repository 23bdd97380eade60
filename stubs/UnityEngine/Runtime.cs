// Engine stand-in for Unity's runtime services: Time, Input, KeyCode, Application, Debug,
// PlayerPrefs (in memory for the run), QualitySettings, Handheld and WaitForSeconds.
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>time and deltaTime are scaled by timeScale.</summary>
    public static class Time
    {
        internal static double now;

        public static float timeScale { get; set; } = 1f;
        public static float time => (float)now;
        public static float deltaTime { get; private set; }

        internal static void Step(float unscaled)
        {
            deltaTime = unscaled * timeScale;
            now += deltaTime;
        }
    }

    public enum KeyCode { None, Escape, Space, UpArrow, DownArrow, LeftArrow, RightArrow }

    public static class Input
    {
        /// <summary>The key held down during the coming frame; the host sets it.</summary>
        public static KeyCode pressed { get; set; }

        public static bool GetKey(KeyCode key) => key == pressed;

        public static bool GetKeyDown(KeyCode key) => key == pressed;
    }

    public static class Application
    {
        public static int loadedLevel { get; internal set; } = -1;

        /// <summary>The scene is replaced at the start of the next frame.</summary>
        public static void LoadLevel(int index) => SceneManager.pendingLoad = index;

        /// <summary>Ends the program with a normal shutdown.</summary>
        public static void Quit() => Environment.Exit(0);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public static void DeleteAll() => values.Clear();
        public static int GetInt(string key, int defaultValue = 0) => values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0f) => values.TryGetValue(key, out object v) && v is float f ? f : defaultValue;
        public static string GetString(string key, string defaultValue = "") => values.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
        public static void SetInt(string key, int value) => values[key] = value;
        public static void SetFloat(string key, float value) => values[key] = value;
        public static void SetString(string key, string value) => values[key] = value;
    }

    public static class QualitySettings
    {
        static int level;

        public static int GetQualityLevel() => level;

        public static void SetQualityLevel(int index) => level = index;
    }

    public static class Handheld
    {
        public static void Vibrate() => Console.WriteLine("vibrate");
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
}
