/*
 * Static roots for the game's asset and save-data folders, built from Unity's Application paths.
 * It also converts absolute system paths into AssetDatabase-relative paths and into paths relative
 * to the GameAssets folder. GamePath combines its folder names with these roots.
 */
using System.IO;
using UnityEngine;

namespace GalriTec.Common
{
    public static class PathConfig
    {
        private const string GameAssetFolderName = "GameAssets";
        private const string GameDataFolderName = "GameData";

        //记录, 通关进度等用户游戏存档数据
        public static string GameDataPath
        {
            get
            {
                // Desktop players and editors keep save data beside the game data. Every other
                // platform, listed or not, falls through to persistentDataPath, so the explicit
                // list does not change the result.
                switch (Application.platform)
                {
                    case RuntimePlatform.WindowsPlayer:
                    case RuntimePlatform.WindowsEditor:
                    case RuntimePlatform.OSXPlayer:
                    case RuntimePlatform.OSXEditor:
                    case RuntimePlatform.LinuxPlayer:
                    case RuntimePlatform.LinuxEditor:
                        return Path.Combine(Application.dataPath, GameDataFolderName);

                    case RuntimePlatform.Android:
                    case RuntimePlatform.IPhonePlayer:
                    case RuntimePlatform.WSAPlayerARM:
                    case RuntimePlatform.WSAPlayerX64:
                    case RuntimePlatform.WSAPlayerX86:
                    case RuntimePlatform.WebGLPlayer:
                    case RuntimePlatform.PS4:
                    case RuntimePlatform.XboxOne:
                    case RuntimePlatform.PS5:
                    case RuntimePlatform.XboxSeriesX:
                        return Path.Combine(Application.persistentDataPath, GameDataFolderName);

                    default:
                        return Path.Combine(Application.persistentDataPath, GameDataFolderName);
                }
            }
        }

        /// 从本地系统路径得到的游戏资源路径,
        /// 适用于需要读写文件的资源, 例如加载 Excel 表格等使用
        public static string GameAssetSystemPath
        {
            get { return Path.Combine(Application.dataPath, GameAssetFolderName); }
        }

        /// 从 AssetDataBase 路径得到的游戏资源路径
        public static string GameAssetDatabasePath
        {
            // A relative path that starts at the project's Assets folder, built with the platform
            // separator.
            get { return Path.Combine("Assets", GameAssetFolderName); }
        }

        // 将系统的绝对路径转为 AssetDataBase 的相对路径
        public static string SystemPathToAssetDatabasePath(string systemPath)
        {
            // Assumes systemPath begins with Application.dataPath, which ends in Assets, so that
            // prefix becomes "Assets". With dataPath "/P/Assets" and "/P/Assets/GameAssets/a.png"
            // the result is "Assets/GameAssets/a.png". A shorter path makes Substring throw.
            return "Assets" + systemPath.Substring(Application.dataPath.Length).Replace('\\', '/');
        }

        public static string SystemPathToAddressablePath(string systemPath)
        {
            // The +1 skips the separator after GameAssets, so ".../GameAssets/UI/a.png" becomes
            // "UI/a.png". Only the length is checked, not the prefix, and shorter paths return an
            // empty string.
            if (systemPath.Length >= GameAssetSystemPath.Length + 1)
            {
                return systemPath.Substring(GameAssetSystemPath.Length + 1).Replace('\\', '/');
            }

            return "";
        }

    }
}
