// Stand-in for Unity's UnityEngine.Application, Screen and RuntimePlatform, written for this game; not Unity's code.
using System;
using System.IO;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        OSXEditor = 0,
        OSXPlayer = 1,
        WindowsPlayer = 2,
        WindowsEditor = 7,
        IPhonePlayer = 8,
        Android = 11,
        LinuxPlayer = 13,
        LinuxEditor = 16,
        WebGLPlayer = 17,
        WSAPlayerX86 = 18,
        WSAPlayerX64 = 19,
        WSAPlayerARM = 20,
        PS4 = 25,
        XboxOne = 27,
        PS5 = 44,
        XboxSeriesX = 45
    }

    /// <summary>
    /// The player: its data folder beside the built program, its platform, and quitting.
    /// </summary>
    public static class Application
    {
        private static string _dataPath = AppContext.BaseDirectory.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);

        /// <summary>
        /// The data folder beside the built program; the host may point it elsewhere.
        /// </summary>
        public static string dataPath
        {
            get => _dataPath;
            set => _dataPath = value;
        }

        public static string persistentDataPath => Path.Combine(_dataPath, "PersistentData");

        /// <summary>
        /// Set by the host: a mobile platform (Android) instead of the Linux player.
        /// </summary>
        public static bool isMobilePlatform { get; set; }

        public static RuntimePlatform platform => isMobilePlatform ? RuntimePlatform.Android : RuntimePlatform.LinuxPlayer;

        public static int targetFrameRate { get; set; } = -1;

        internal static bool HasQuit { get; private set; }

        /// <summary>
        /// Stand-in: true once Quit was called, so the host stops its loop.
        /// </summary>
        public static bool QuitRequested => HasQuit;

        public static void Quit()
        {
            if (HasQuit)
            {
                return;
            }

            HasQuit = true;
            EngineLoop.RaiseQuitting();
        }
    }

    public struct Resolution
    {
        public int width;
        public int height;
    }

    /// <summary>
    /// A 1920x1080 display.
    /// </summary>
    public static class Screen
    {
        public static int width { get; private set; } = 1920;
        public static int height { get; private set; } = 1080;
        public static bool fullScreen { get; set; }

        public static Resolution currentResolution => new Resolution { width = 1920, height = 1080 };

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
            fullScreen = fullscreen;
        }
    }
}
