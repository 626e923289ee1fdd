// Stand-in for the Unity engine (UnityEngine.Input): no device; the host or a test presses keys.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode { Escape = 27 }

    public static class Input
    {
        private static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();

        public static Vector3 mousePosition => Vector3.zero;
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);

        // Stand-in only: GetKeyDown(key) is true until the end of the next frame.
        public static void PressKey(KeyCode key) => down.Add(key);

        // Stand-in only: EngineHost.Step calls this at the end of each frame.
        internal static void EndFrame() => down.Clear();
    }
}
