/*
 * Application state that runs one world scene. On entry it loads the scene additively, finds the
 * object tagged "World", initialises it, subscribes to four events, opens the world menus and
 * starts the world; on exit it unsubscribes and unloads the scene. The replay event reloads the
 * same world. The exit event goes to the start menu. The finish event records stars and the local
 * ranking, then shows the finish menu. The next-world event enters a new GameWorldState with the
 * following name from the level's world list. World and _param are shared across all these
 * handlers.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using GalriTec.Common.Base;
using GalriTec.Common.Core;
using GalriTec.Common.Core.UIManager;
using GalriTec.GameWorld;
using GalriTec.LevelSystem;
using GalriTec.UI;
using GalriTec.UI.SkillUI;
using GalriTec.UI.WorldFinish;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace GalriTec.GameApplications
{
    public class GameWorldState : GameApplicationState
    {
        /// <summary>
        /// Set by each LoadWorldAsync, so a replay replaces it with the newly loaded instance.
        /// </summary>
        public World World { get; private set; }

        /// <summary>
        /// Comes from an as cast, so a parameter of another type leaves it null, and the first use
        /// of WorldName then throws.
        /// </summary>
        private GameWorldStateParam _param;

        public string NextWorldName
        {
            get
            {
                if (_param.BigLevel == null) return string.Empty;

                List<string> names = _param.BigLevel.WorldNames;
                int index = names.IndexOf(_param.WorldName);
                // For names [A, B, C], world B gives C and world C gives an empty string. A world
                // missing from the list gives index -1, which returns the first name.
                if (index >= names.Count - 1)
                {
                    return string.Empty;
                }

                return names[index + 1];
            }
        }

        public override async Task OnEnterAsync(GameApplicationStateParam param)
        {
            BlackBarMenu menu = await UIManager.Instance.OpenSingleMenuAsync<BlackBarMenu>();
            menu.SetFullBlack(0);
            _param = param as GameWorldStateParam;
            await LoadWorldAsync(_param.WorldName);
            // Subscribing after the load means the handlers can rely on World being set.
            GameApplication.EventDispatcher.Listen<ReplyWorldEvent>(OnReplyWorldEventAsync);
            GameApplication.EventDispatcher.Listen<ExitToStartMenuEvent>(OnExitToStartMenuEvent);
            GameApplication.EventDispatcher.Listen<FinishWorldEvent>(OnFinishWorldEvent);
            GameApplication.EventDispatcher.Listen<EnterNextWorldEvent>(OnEnterNextWorldEvent);
            await RunWorldAsync();
            menu.SetEmptyBlack(0.3f);
        }

        public override async Task OnExitAsync()
        {
            // Method-group delegates compare equal by target and method, so these removals match
            // the earlier Listen calls.
            GameApplication.EventDispatcher.Remove<ReplyWorldEvent>(OnReplyWorldEventAsync);
            GameApplication.EventDispatcher.Remove<ExitToStartMenuEvent>(OnExitToStartMenuEvent);
            GameApplication.EventDispatcher.Remove<FinishWorldEvent>(OnFinishWorldEvent);
            GameApplication.EventDispatcher.Remove<EnterNextWorldEvent>(OnEnterNextWorldEvent);
            await UnloadWorldAsync(_param.WorldName);
        }

        private async void OnReplyWorldEventAsync(ReplyWorldEvent e)
        {
            BlackBarMenu menu = await UIManager.Instance.OpenSingleMenuAsync<BlackBarMenu>();
            menu.SetFullBlack(0);
            // The scene is unloaded before it is loaded again, so the tag lookup finds only the
            // fresh World.
            await UnloadWorldAsync(_param.WorldName);
            await LoadWorldAsync(_param.WorldName);
            await RunWorldAsync();
            menu.SetEmptyBlack(0.3f);
        }

        private void OnExitToStartMenuEvent(ExitToStartMenuEvent e)
        {
            GameApplication.EnterStateAsync<GameStartMenuState>(null);
        }

        private async void OnFinishWorldEvent(FinishWorldEvent e)
        {
            bool shouldSave = false;

            //星级记录
            if (e.StarCount > Singleton<WorldDataManager>.Instance.GetWorldStarCount(_param.WorldName))
            {
                shouldSave = true;
                Singleton<WorldDataManager>.Instance.SetWorldStarCount(_param.WorldName, e.StarCount);
            }

            //本地排行榜记录
            int rankingIndex = Singleton<WorldDataManager>.Instance.TryInsertWorldLocalRanking(_param.WorldName, e.FinishTime);
            // Index 0 means a new best time. The code treats a negative index as no entry made.
            bool isBestScore = rankingIndex == 0;
            if (rankingIndex >= 0)
            {
                shouldSave = true;
            }

            // Writes to disk only when the stars or the ranking changed.
            if (shouldSave)
            {
                GameApplication.GameSaver.SaveToDisk();
            }

            //通关界面
            WorldFinishMenu menu = await UIManager.Instance.OpenSingleMenuAsync<WorldFinishMenu>();
            menu.SetMenu(e.StarCount, e.FinishTime, isBestScore);
        }

        private void OnEnterNextWorldEvent(EnterNextWorldEvent e)
        {
            string nextName = NextWorldName;
            if (string.IsNullOrEmpty(nextName))
            {
                Debug.LogError("没有下一关!");
                return;
            }

            GameApplication.EnterStateAsync<GameWorldState>(new GameWorldStateParam()
            {
                BigLevel = _param.BigLevel,
                WorldName = nextName
            });
        }

        private async Task LoadWorldAsync(string worldName)
        {
            TaskCompletionSource<bool> tcs = new TaskCompletionSource<bool>();
            // Wraps the scene operation's completed callback in a task so it can be awaited.
            // Additive mode keeps the scenes that are already loaded.
            SceneManager.LoadSceneAsync(worldName, LoadSceneMode.Additive).completed += op => tcs.TrySetResult(true);

            //等待场景读取
            await tcs.Task;
            // Requires a GameObject tagged "World"; if none is found, the next line throws.
            GameObject worldGo = GameObject.FindGameObjectWithTag("World");
            World = worldGo.GetComponent<World>();
            await World.InitAsync(worldName);
        }

        private async Task RunWorldAsync()
        {
            // Opens the menus and binds the time and skill menus to the current World before the
            // world starts running.
            await UIManager.Instance.OpenSingleMenuAsync<WorldMenu>();
            TimeMenu timeMenu = await UIManager.Instance.OpenSingleMenuAsync<TimeMenu>();
            timeMenu.BindWorld(World);
            SkillMenu skillBar = await UIManager.Instance.OpenSingleMenuAsync<SkillMenu>();
            skillBar.BindWorld(World);

            World.RunWorld();
        }

        private async Task UnloadWorldAsync(string worldName)
        {
            Debug.Log("Start Unload World");

            // The world menus are closed first, then Exit runs. Any exception from Exit is only
            // logged, so the scene unload still goes ahead.
            CloseWorldMenus();
            try
            {
                World.Exit();
            }
            catch (System.Exception e)
            {
                Debug.Log(e);
            }

            TaskCompletionSource<bool> tcs = new TaskCompletionSource<bool>();
            SceneManager.UnloadSceneAsync(worldName).completed += op => tcs.TrySetResult(true);

            //等待场景关闭
            await tcs.Task;
        }

        /// <summary>
        /// Each menu is destroyed only if it is open, so calling this with none of them open does
        /// nothing.
        /// </summary>
        private void CloseWorldMenus()
        {
            if (UIManager.Instance.TryGetMenu(out SkillMenu skillMenu))
            {
                UIManager.Instance.DestroyMenu(skillMenu);
            }

            if (UIManager.Instance.TryGetMenu(out TimeMenu timeMenu))
            {
                UIManager.Instance.DestroyMenu(timeMenu);
            }

            if (UIManager.Instance.TryGetMenu(out WorldMenu worldMenu))
            {
                UIManager.Instance.DestroyMenu(worldMenu);
            }

            if (UIManager.Instance.TryGetMenu(out WorldPauseMenu pauseMenu))
            {
                UIManager.Instance.DestroyMenu(pauseMenu);
            }

            if (UIManager.Instance.TryGetMenu(out WorldFinishMenu finishMenu))
            {
                UIManager.Instance.DestroyMenu(finishMenu);
            }
        }
    }
}
