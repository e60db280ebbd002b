/*
 * Runs one world's modules through a fixed lifecycle. InitAsync initializes each serialized module
 * in list order, awaiting one before starting the next, registers it by its concrete type and then
 * posts InitWorldEvent. RunWorld calls RunModule on each in the same order and posts RunWorldEvent
 * only if none throws, and Exit tears them down in reverse order. Modules reach each other through
 * GetModule and talk through the shared EventDispatcher.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using GalriTec.Common.Core.EventSystem;
using UnityEngine;

namespace GalriTec.GameWorld
{
    public struct InitWorldEvent : IWorldEvent
    {
        public World World;

        public InitWorldEvent(World world)
        {
            World = world;
        }
    }
    
    public struct RunWorldEvent : IWorldEvent
    {
        public World World;

        public RunWorldEvent(World world)
        {
            World = world;
        }
    }

    /// <summary>
    ///     单个world的管理规则
    /// </summary>
    public class World : MonoBehaviour
    {
        #region Private Field

        [SerializeField]
        private List<WorldModule> _modules;

        /// <summary>
        ///     工作场景中 组件类型到对应组件的 映射关系
        /// </summary>
        private Dictionary<System.Type, WorldModule> _typeToModules = new Dictionary<System.Type, WorldModule>();

        #endregion

        /// <summary>
        ///     工作场景名
        /// </summary>
        public string WorldName { get; private set; }

        /// <summary>
        ///     全局事件系统
        /// </summary>
        public readonly EventDispatcher<IWorldEvent> EventDispatcher = new EventDispatcher<IWorldEvent>();

        public async Task InitAsync(string worldName)
        {
            Debug.Log($"加载世界 : {worldName}");

            WorldName = worldName;

            var watch = System.Diagnostics.Stopwatch.StartNew();

            await InitializeModulesAsync();

            // Posted only after every module finished initializing, so listeners can look up any
            // module.
            EventDispatcher.PostEvent(new InitWorldEvent(this));

            watch.Stop();
            // Elapsed milliseconds are shown as seconds, for example 1530 ms becomes 1.53.
            Debug.Log($"世界加载完毕! 耗时: {watch.ElapsedMilliseconds/1000f} 秒");
        }

        public void RunWorld()
        {
            Debug.Log("尝试运行世界");
            try
            {
                // One module throwing stops later modules from running, and the world is not
                // reported as run.
                foreach (var module in _modules)
                {
                    module.RunModule();
                }
            }
            catch (Exception e)
            {
                Debug.Log(e);
                return;
            }
            Debug.Log("运行世界成功");
            
            EventDispatcher.PostEvent(new RunWorldEvent(this));
        }

        /// <summary>
        ///     结束退出时的动作
        /// </summary>
        public void Exit()
        {
            // Reverse order lets each module shut down while the modules initialized before it are
            // still up.
            for (var i = _modules.Count - 1; i >= 0; i--) _modules[i].UnInit();

            Debug.Log("退出世界");
        }

        private async Task InitializeModulesAsync()
        {
            foreach (var mod in _modules)
            {
                Debug.Log($"初始化世界组件 : {mod.GetType().Name}");
                await mod.InitAsync(this);
                // Registration happens after the module's own init, so during OnInitAsync
                // GetModule finds only earlier modules. Dictionary.Add throws on a duplicate key,
                // so each concrete module type may appear once in the list.
                _typeToModules.Add(mod.GetType(), mod);
            }
        }

        /// <summary>
        ///     取得运作在世界中的模块
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <returns></returns>
        public T GetModule<T>() where T : WorldModule
        {
            return GetModule(typeof(T)) as T;
        }

        /// <summary>
        ///     取得运作在世界中的模块
        /// </summary>
        /// <param name="moduleType"></param>
        /// <returns></returns>
        public WorldModule GetModule(Type moduleType)
        {
            // Lookup is by exact runtime type; asking for a base class of a registered module
            // returns null.
            if (_typeToModules.TryGetValue(moduleType, out var module)) return module;
            return null;
        }
    }
}
