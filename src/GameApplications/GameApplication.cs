/*
 * Boots the game only when the active scene is named "Boot", creating the global event dispatcher
 * and loading save data before running a state machine of GameApplicationState objects.
 * EnterStateAsync awaits the old state's exit before creating the new one and calling its entry.
 * Quit disposes the quit subscription, saves to disk, then asks Unity to quit.
 */
using System;
using System.Threading.Tasks;
using GalriTec.Common;
using GalriTec.Common.Core.EventSystem;
using GalriTec.Common.Core.SaveGame;
using GalriTec.GameWorld;
using GalriTec.GameWorld.Modules;
using GalriTec.LevelSystem;
using UnityEngine;
using UnityEngine.SceneManagement;
using IWorldEvent = GalriTec.GameWorld.IWorldEvent;
using Object = System.Object;
using UniRx;

namespace GalriTec.GameApplications
{
    public class GameApplication
    {
        public static bool IsMobilePlatform => Application.isMobilePlatform;

        /// <summary>
        /// Null unless the current state is a GameWorldState, so callers must handle there being no
        /// active world.
        /// </summary>
        public static World ActiveWorld => (CurrentState as GameWorldState)?.World;

        public static GameApplicationState CurrentState { get; private set; }

        public static EventDispatcher<IApplicationEvent> EventDispatcher { get; private set; }

        public static GameSaver GameSaver { get; private set; }

        [RuntimeInitializeOnLoadMethod]
        static async Task StartApplicationAsync()
        {
            // note 游戏在测试过程中会发现, 许多测试也需要全局单例的存在, 使用非游戏启动的方式运行测试极为不便
            // 基于上述考虑, code bellow 用于判断当前场景是否为启动场景  
            var scene = SceneManager.GetActiveScene();
            // Returning here leaves EventDispatcher and GameSaver null in every other scene.
            if (scene.name != "Boot") return;

            Debug.Log("启动游戏程序...");

            // 移动端不能占用整张屏幕，否则会被切掉两边
            if (IsMobilePlatform)
            {
                // Example: a 1920x1080 display gives a 1440x810 resolution.
                var width = (int)(Screen.currentResolution.width * 0.75f);
                var height = (int)(Screen.currentResolution.height * 0.75f);

                Screen.SetResolution(width, height, true);
                Application.targetFrameRate = 60;
            }

            EventDispatcher = new EventDispatcher<IApplicationEvent>();

            GameSaver = new GameSaver(System.IO.Path.Combine(PathConfig.GameDataPath, "save.dat"));
            // A failed load is only logged, so startup still goes on to the init state.
            try
            {
                GameSaver.LoadFromDisk();
            }
            catch (System.Exception e)
            {
                Debug.LogError(e);
            }

            // The quit hook is subscribed only after the init state has finished entering.
            await EnterStateAsync<GameInitState>(null);

            _quitObserver = Observable.OnceApplicationQuit().Subscribe(_ =>
            {
                Quit();
            });
        }

        private static IDisposable _quitObserver;

        public static void Quit()
        {
            Debug.Log("Quit GameApplication");
            // Disposing first stops the application-quit callback from calling Quit a second time
            // when Application.Quit triggers it.
            _quitObserver?.Dispose();
            GameSaver.SaveToDisk();
            Application.Quit();
        }

        public static async Task EnterStateAsync<TState>(GameApplicationStateParam param) where TState
            : GameApplicationState, new()
        {
            Debug.Log("GameApplication 切换状态 : " + typeof(TState).Name);

            // On the first transition there is no state to exit.
            if (CurrentState != null)
            {
                await CurrentState.OnExitAsync();
                Debug.Log("GameApplication 已退出状态: " + CurrentState.GetType().Name);
            }

            TState newState = new TState();
            // Assigned before OnEnterAsync, so code run during the new state's entry already sees
            // it as CurrentState and ActiveWorld.
            CurrentState = newState;
            await newState.OnEnterAsync(param);
            Debug.Log("GameApplication 已进入状态: " + CurrentState.GetType().Name);
        }
    }
}
