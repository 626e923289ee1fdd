// Stand-in for the Unity engine (UnityEngine.Time, Application): the clock that EngineHost.Step advances, and the
// application settings (persistentDataPath from the UNITY_PERSISTENT_DATA_PATH environment variable).
using System;
using System.IO;

namespace UnityEngine
{
    public static class Time
    {
        internal static double timeD, deltaD, unscaledTimeD, unscaledDeltaD, fixedTimeD;
        internal static bool inFixedStep;
        internal static double nowD => inFixedStep ? fixedTimeD : timeD;

        // Inside FixedUpdate, time and deltaTime are the fixed step's, as in Unity.
        public static float time => (float)nowD;
        public static float deltaTime => inFixedStep ? fixedDeltaTime : (float)deltaD;
        public static float unscaledTime => (float)unscaledTimeD;
        public static float unscaledDeltaTime => (float)unscaledDeltaD;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float timeScale { get; set; } = 1f;
        public static int frameCount { get; internal set; }

        internal static void Reset()
        {
            timeD = deltaD = unscaledTimeD = unscaledDeltaD = fixedTimeD = 0;
            inFixedStep = false;
            fixedDeltaTime = 0.02f;
            timeScale = 1f;
            frameCount = 0;
        }
    }

    public static class Application
    {
        /// <summary>
        /// Always true here; Unity gives false in the Editor outside Play mode.
        /// </summary>
        public static bool isPlaying => true;

        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH");
                // The fallback is a data folder under the current directory, created on each read.
                if (string.IsNullOrEmpty(path)) path = Path.Combine(Directory.GetCurrentDirectory(), "data");
                Directory.CreateDirectory(path);
                return path;
            }
        }

        /// <summary>
        /// Only logs the URL; Unity opens it with the system's default handler.
        /// </summary>
        public static void OpenURL(string url) => Debug.Log("[Application] OpenURL " + url);
        public static void Quit() => Debug.Log("[Application] Quit");
    }
}
