// Stand-in for Unity's UnityEngine.Input and KeyCode, written for this game; not Unity's code.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0,
        Backspace = 8,
        Tab = 9,
        Return = 13,
        Escape = 27,
        Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        UpArrow = 273, DownArrow, RightArrow, LeftArrow,
        F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12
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

        public static bool GetKey(KeyCode key)
        {
            return Down.Contains(key);
        }

        public static bool GetKeyUp(KeyCode key)
        {
            return false;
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
