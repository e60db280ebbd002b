/*
 * Runs a singleton created at startup that toggles Unity's developer console with F1 and draws the
 * current frame rate on screen.
 */
using GalriTec.Common.Attributes;
using GalriTec.Common.Base;
using UnityEngine;

namespace GalriTec.Common.DebugTool
{
    [AutoSingleton]
    public class DevelopmentConsole : MonoSingleton<DevelopmentConsole>
    {
        /// <summary>
        /// 控制台是否可见。
        /// 运行时按下 F1 键切换。
        /// </summary>
        public bool consoleVisible = false;

        public int FPS = 0;

        [RuntimeInitializeOnLoadMethod]
        static void Init()
        {
            CreateInstance();
        }
        
        private void Update()
        {
            if (Input.GetKeyDown(KeyCode.F1))
            {
                consoleVisible = !consoleVisible;
            }

            Debug.developerConsoleVisible = consoleVisible;

            // Unscaled time keeps timeScale changes out of the figure; a 0.016 s frame gives
            // (int)62.5 = 62.
            FPS = (int)(1 / Time.unscaledDeltaTime);
        }

        private void OnGUI()
        {
            GUILayout.Label("    FPS : " + FPS);
        }
    }
}
