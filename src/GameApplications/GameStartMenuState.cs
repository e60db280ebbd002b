/*
 * Application state for the start menu. Entering loads the start menu scene additively, waits for
 * it, opens StartMenu and starts listening for EnterWorldEvent. Exiting unloads that scene, closes
 * the start and level choose menus and stops listening. An EnterWorldEvent switches the
 * application to GameWorldState, passing on the event's level and world name.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using GalriTec.Common.Base;
using GalriTec.Common.Core.EventSystem;
using GalriTec.Common.Core.UIManager;
using GalriTec.GameApplications;
using GalriTec.GameWorld;
using GalriTec.LevelSystem;
using GalriTec.SkillSystem;
using GalriTec.UI;
using GalriTec.UI.LevelChoose;
using UnityEngine.SceneManagement;


namespace GalriTec.GameApplications
{
    public class GameStartMenuState : GameApplicationState
    {
        public override async Task OnEnterAsync(GameApplicationStateParam param)
        {
            // Wraps the load operation's completed callback in a task, so the menu opens only once
            // the scene has loaded.
            var tcs = new TaskCompletionSource<bool>();
            SceneManager.LoadSceneAsync("StartMenuScene", LoadSceneMode.Additive)
                .completed += (op) => { tcs.TrySetResult(true); };

            await tcs.Task;
            await UIManager.Instance.OpenSingleMenuAsync<StartMenu>();

            // Listening starts only after the menu is open; OnExitAsync removes this same handler.
            GameApplication.EventDispatcher.Listen<EnterWorldEvent>(OnEnterWorld);
        }

        public override async Task OnExitAsync()
        {
            var tcs = new TaskCompletionSource<bool>();
            // unload scene : start menu scene
            SceneManager.UnloadSceneAsync("StartMenuScene")
                .completed += (op) => { tcs.TrySetResult(true); };
            await tcs.Task;

            CloseAllStartMenus();

            GameApplication.EventDispatcher.Remove<EnterWorldEvent>(OnEnterWorld);
        }

        private void CloseAllStartMenus()
        {
            UIManager.Instance.CloseSingleMenu<StartMenu>();
            UIManager.Instance.CloseSingleMenu<LevelChooseMenu>();
        }


        private void OnEnterWorld(EnterWorldEvent e)
        {
            // Switching states runs this state's OnExitAsync through EnterStateAsync.
            GameApplication.EnterStateAsync<GameWorldState>(new GameWorldStateParam()
                { BigLevel = e.BigLevel, WorldName = e.WorldName });
        }
    }
}
