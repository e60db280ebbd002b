/*
 * Parameter object carrying the world name and BigLevel that GameStartMenuState passes when it
 * switches to GameWorldState.
 */
using System;
using GalriTec.Common.Core.EventSystem;
using GalriTec.GameApplications;
using GalriTec.GameWorld;
using GalriTec.GameWorld.Modules;
using GalriTec.LevelSystem;
using UnityEngine;
using UnityEngine.SceneManagement;
using IWorldEvent = GalriTec.GameWorld.IWorldEvent;
using Object = UnityEngine.Object;

namespace GalriTec.GameApplications
{
    public class GameWorldStateParam : GameApplicationStateParam
    {
        public string WorldName;
        public BigLevel BigLevel;
    }
}
