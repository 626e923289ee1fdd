// Stand-in for the Unity engine: Screen (a fixed portrait phone screen), device and quality settings.
using System;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
    public static class Screen
    {
        public static int width => 1080;
        public static int height => 1920;
        public static float dpi => 480f;
        public static int sleepTimeout { get; set; }
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public enum AnisotropicFiltering { Disable = 0 }

    public static class QualitySettings
    {
        /// <summary>
        /// These only store the value; Unity applies quality settings to rendering.
        /// </summary>
        public static bool softVegetation { get; set; }
        public static int pixelLightCount { get; set; }
        public static bool realtimeReflectionProbes { get; set; }
        public static AnisotropicFiltering anisotropicFiltering { get; set; }
    }

    public static class Graphics
    {
        public static Rendering.GraphicsTier activeTier { get; set; }
    }

    public enum SystemLanguage { Unknown = 42 }

    public static class SystemInfo
    {
        // Stable for one machine and data folder.
        public static string deviceUniqueIdentifier => Convert.ToHexString(SHA1.HashData(
            Encoding.UTF8.GetBytes(Environment.MachineName + "|" + Application.persistentDataPath))).ToLowerInvariant();
    }
}

namespace UnityEngine.Rendering
{
    public enum GraphicsTier { Tier1 = 0 }
}
