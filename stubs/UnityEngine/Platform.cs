// Stand-in of the Unity engine: application, screen, input (no device), resources and platform facts.
using System;
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        static string persistentPath;
        public static string version => "1.0.0";
        public static string identifier => "com.standin.game";
        public static int targetFrameRate { get; set; } = -1;
        public static string persistentDataPath
        {
            get
            {
                if (persistentPath == null)
                {
                    string p = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_PATH");
                    persistentPath = string.IsNullOrEmpty(p) ? Path.Combine(Path.GetTempPath(), "unity-standin-persistent") : p;
                    Directory.CreateDirectory(persistentPath);
                }
                return persistentPath;
            }
        }
        /// <summary>
        /// Logs the address rather than opening it as Unity does.
        /// </summary>
        public static void OpenURL(string url) { Debug.Log("OpenURL " + url); }
    }

    public static class Handheld
    {
        public static void Vibrate() { }
    }

    public static class Screen
    {
        public static int width => 1280;
        public static int height => 720;
    }

    public enum KeyCode { X = 120, Z = 122 }

    public static class Input
    {
        /// <summary>
        /// No device here: no touches, a mouse at the origin and no key ever pressed.
        /// </summary>
        public static int touchCount => 0;
        public static Vector3 mousePosition => Vector3.zero;
        public static bool GetKeyDown(KeyCode key) => false;
    }

    public static class Resources
    {
        public static AsyncOperation UnloadUnusedAssets() => new AsyncOperation(true);
    }

    public static class StackTraceUtility
    {
        public static string ExtractStackTrace() => new System.Diagnostics.StackTrace(1, true).ToString();
    }
}
