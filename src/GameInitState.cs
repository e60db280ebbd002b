/*
 * Startup state that awaits address, config and localization initialization one after another,
 * then switches to the start-menu state and creates the world data manager.
 */
using System.Threading.Tasks;
using GalriTec.Common.Core;
using GalriTec.Common.Core.GameAddresses;
using GalriTec.Common.Core.Localization;
using GalriTec.GameApplications;
using GalriTec.LevelSystem;
using UnityEngine;

namespace GalriTec
{
    public class GameInitState : GameApplicationState
    {
        public override async Task OnEnterAsync(GameApplicationStateParam param)
        {
            Debug.Log("程序初始化...");
            await GameAddresses.InitializeAsync();
            await GameConfig.InitializeAsync();
            await Localization.InitializeAsync();
            // Because the switch is awaited, the world data manager is created only after the
            // start-menu state's entry has finished.
            await GameApplication.EnterStateAsync<GameStartMenuState>(null);
            
            WorldDataManager.CreateInstance();
        }

        public override async Task OnExitAsync()
        {
        }
    }
}
