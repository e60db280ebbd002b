/*
 * Keeps two in-memory tables of ConfigData objects keyed by their concrete type. The first holds
 * built-in defaults, parsed from JSON text assets that Addressables finds under the "Configs"
 * path. The second holds player copies for types marked UserConfig, read from "<TypeName>.json"
 * files under the user path. InitializeAsync fills both tables, defaults first, and must finish
 * before GetConfig returns anything. GetConfig prefers a player copy and otherwise falls back to
 * the default, while SaveConfig only changes memory until SaveAllConfigs writes the player table
 * to disk.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading.Tasks;
using GalriTec.Common.Attributes;
using GalriTec.Common.Core.GameAssetsManager;
using GalriTec.Common.Utility;
using UnityEngine;
using Debug = UnityEngine.Debug;

namespace GalriTec.Common.Core
{
    /// <summary>
    /// 玩家配置，通过添加UserConfig使用
    /// </summary>
    public sealed class UserConfigAttribute : Attribute { }

    /// <summary>
    /// 游戏的配置类型
    /// </summary>
    [SubclassRegister(typeof(ConfigData))]
    public abstract class ConfigData
    {
        protected ConfigData()
        {
        }
    }
    
    /// <summary>
    /// 游戏的全局配置
    /// </summary>
    public static class GameConfig
    {
        /// <summary>
        /// 存储配置的字典
        /// </summary>
        private static readonly Dictionary<Type, ConfigData> InnerConfigs = new();
        /// <summary>
        /// Holds only types marked UserConfig; LoadUserConfigs and SaveConfig fill it.
        /// </summary>
        private static readonly Dictionary<Type, ConfigData> PlayerConfigs = new();

        private const string ConfigExtension = ".json";

        /// <summary>
        /// 保存一个配置，添加UserConfig以选择为玩家配置
        /// </summary>
        public static void SaveConfig<T>(T config) where T : ConfigData
        {
            // 检查是否有UserConfig属性
            var configType = typeof(T);
            // For a type without UserConfig the call does nothing, so defaults cannot be replaced
            // through it, and nothing reaches disk until SaveAllConfigs.
            bool isUserConfig = AttributeUtility.HasAttribute<UserConfigAttribute>(typeof(T));
            if (isUserConfig)
            {
                // 玩家设置
                PlayerConfigs[configType] = config;
            }
        }
        
        /// <summary>
        /// 获取一个配置
        /// </summary>
        /// <param name="isDefault">是否获取默认配置</param>
        public static T GetConfig<T>(bool isDefault = false) where T : ConfigData
        {
            var configType = typeof(T);
            // Defaults are returned when asked for or when the type is not a player config; a type
            // that was never loaded gives null because TryGetValue leaves config null.
            if (isDefault || !AttributeUtility.HasAttribute<UserConfigAttribute>(configType))
            {
                InnerConfigs.TryGetValue(configType, out var config);
                return config as T;
            }
            else
            {
                // 玩家设置
                PlayerConfigs.TryGetValue(configType, out var playerConfig);
                // 还是默认设置
                if (playerConfig == null) InnerConfigs.TryGetValue(configType, out playerConfig);
                // Example: LocalizationConfig with no loaded player file falls back to its
                // built-in default, or to null if that is missing too.
                return playerConfig as T;
            }

        }

        /// <summary>
        /// 保存除了内置资源的所有配置
        /// </summary>
        public static void SaveAllConfigs()
        {
            // Only player configs are written; defaults come from assets and are not saved here.
            SaveUserConfigs();
        }

        /// <summary>
        /// 初始化所有配置
        /// </summary>
        public async static Task InitializeAsync()
        {
            Debug.Log("加载配置文件...");
            // 加载默认值
            await LoadInnerConfigsAsync();
            // 加载玩家设置
            LoadUserConfigs();
        }

        /// <summary>
        /// The Conditional attribute drops calls to this method outside the editor; in the editor
        /// it writes the defaults back to the asset-side Configs folder.
        /// </summary>
        [Conditional("UNITY_EDITOR")]
        static private void SaveEditorConfigs()
        {
            foreach (var (configType, config) in InnerConfigs)
            {
                var json = JsonNetUtility.ToJson(config);
                FileUtility.Save(GamePath.Create("Configs", configType.Name + ConfigExtension).AssetSystemPath, json);
            }
        }

        static private void SaveUserConfigs()
        {
            foreach (var (configType, config) in PlayerConfigs)
            {
                var json = JsonNetUtility.ToJson(config);
                FileUtility.Save(GamePath.Create("Configs", configType.Name + ConfigExtension).UserPath, json);
            }
        }

        static async private Task LoadInnerConfigsAsync()
        {
            // Clearing first makes a reload replace the table rather than merge into it; if no
            // assets are found the table stays empty.
            InnerConfigs.Clear();
            var path = GamePath.Create("Configs");
            var result = await UnityEngine.AddressableAssets.Addressables.LoadAssetsAsync<TextAsset>(
                        GameAddresses.GameAddresses.GetAddressesAtPath(path.AddressPath).ToArray(),null,
                            UnityEngine.AddressableAssets.Addressables.MergeMode.Union);
            if(result == null || result.Count == 0) return;
            var subclassTypes = TypeUtility.GetSubclassTypes<ConfigData>();
            foreach (var asset in result)
            {
                if(asset == null) continue;
                var json = asset.text;
                // An asset is matched to a ConfigData subclass by exact simple class name, so a
                // text asset must be named like LocalizationConfig to load as that type.
                var configType = subclassTypes.Find(type => type.Name == asset.name);
                if (JsonNetUtility.FromJson(json, configType) is ConfigData configData)
                {
                    InnerConfigs.Add(configType, configData);
                }
            }
            UnityEngine.AddressableAssets.Addressables.Release(result);
        }

        static private void LoadUserConfigs()
        {
            PlayerConfigs.Clear();
            var subclassTypes = TypeUtility.GetSubclassTypes<ConfigData>();
            foreach (var type in subclassTypes)
            {
                if (AttributeUtility.HasAttribute<UserConfigAttribute>(type))
                {
                    // Player files use the same "<TypeName>.json" name as the defaults, but under
                    // the user path instead of the asset path.
                    var filePath = GamePath.Create("Configs", type.Name + ConfigExtension).UserPath;
                    var json = FileUtility.Load(filePath);
                    // A type whose file yields no ConfigData is left out, so GetConfig falls back
                    // to its default.
                    if (JsonNetUtility.FromJson(json, type) is ConfigData configData)
                    {
                        PlayerConfigs.Add(type, configData);
                    }
                }
            }
        }
    }
    
    
}
