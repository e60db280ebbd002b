// Stand-in for Unity's UnityEngine.Input and KeyCode, written for this game; not Unity's code.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        F1 = 282
    }

    /// <summary>
    /// Keys that the host presses; a pressed key is down for one frame.
    /// </summary>
    public static class Input
    {
        private static readonly HashSet<KeyCode> Pressed = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> Down = new HashSet<KeyCode>();

        /// <summary>
        /// Stand-in: the host presses a key; it is down during the next frame.
        /// </summary>
        public static void PressKey(KeyCode key)
        {
            Pressed.Add(key);
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return Down.Contains(key);
        }

        internal static void BeginFrame()
        {
            Down.UnionWith(Pressed);
            Pressed.Clear();
        }

        internal static void EndFrame()
        {
            Down.Clear();
        }
    }
}
