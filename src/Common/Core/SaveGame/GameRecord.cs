/*
 * Describes one save slot by name, seed, creation time and update time, stored as JSON in
 * record.dat inside the slot's own folder under the user Saves path. The static AllRecords map is
 * a cache keyed by name, and Refresh rebuilds it from the folders on disk. Every write path
 * (Create, UpdateRecordTime, Delete) ends in Refresh, so the cache matches disk. CheckName tests a
 * proposed slot name against that refreshed set before Create.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using GalriTec.Common.Core.Localization;
using GalriTec.Common.Utility;
using UnityEngine;

namespace GalriTec.Common.Core.SaveGame
{
    [Serializable]
    public class GameRecord : IComparable
    {
        /// <summary>
        /// 所有存档
        /// </summary>
        public static readonly Dictionary<string, GameRecord> AllRecords = new();

        /// <summary>
        /// Timestamps are kept as "yyyy-MM-dd HH:mm:ss" strings, whose ordinal order matches time
        /// order.
        /// </summary>
        public readonly string CreateTime;
        
        public string UpdateTime { get; private set; }
        
        /// <summary>
        /// 存档的名字
        /// </summary>
        public readonly string Name;
        /// <summary>
        /// 游戏种子
        /// </summary>
        public readonly int Seed;

        /// <summary>
        /// 游戏保存文件,有下列操作后会覆盖(游戏进入新的关卡,升级,无缝载入,退出游戏)
        /// </summary>
        public string RecordFolderPath => GamePath.Create("Saves", Name).UserPath;

        private const string RecordInfoFileName = "record.dat";

        /// <summary>
        /// 新建一个存档
        /// </summary>
        /// <param name="recordName"></param>
        /// <param name="seed">游戏种子</param>
        private GameRecord(string recordName, int seed = int.MaxValue)
        {
            Name = recordName;
            CreateTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            UpdateTime = CreateTime;
            // int.MaxValue means no seed was given; the seed is then the hash of the current time.
            if (seed == int.MaxValue)
            {
                Seed = DateTime.Now.GetHashCode();
            }
            else
            {
                Seed = seed;
            }
        }

        int IComparable.CompareTo(object obj)
        {
            // Orders records by last update; the fixed-width time format lets a plain string
            // comparison sort older updates first. Any other object makes this record compare as
            // greater.
            if(obj is GameRecord gameRecord)
                return UpdateTime.CompareTo(gameRecord.UpdateTime);
            return 1;
        }

        /// <summary>
        /// 更新时间
        /// </summary>
        public void UpdateRecordTime()
        {
            UpdateTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            // Saving also refreshes AllRecords, so the cached entry for this name becomes a fresh
            // object read back from disk rather than this instance.
            SaveToDisk(this);
        }
        
        public static void Refresh()
        {
            AllRecords.Clear();
            // 刷新
            var savesPath = GamePath.Create("Saves").UserPath;
            // Only direct subfolders of Saves that contain record.dat become records, keyed by the
            // Name read from the file.
            var saveFolders = FileUtility.GetDirectorysAtRoot(savesPath);
            foreach (var directoryInfo in saveFolders)
            {
                var path = Path.Combine(directoryInfo.FullName, RecordInfoFileName);
                if (File.Exists(path))
                {
                    var json = FileUtility.Load(path);
                    var saveRecord = JsonNetUtility.FromJson<GameRecord>(json);

                    if (saveRecord != null)
                        AllRecords.Add(saveRecord.Name, saveRecord);
                }
            }
        }
        
        /// <summary>
        /// 创建一个存档
        /// </summary>
        /// <param name="recordName"></param>
        /// <param name="seed"></param>
        public static GameRecord Create(string recordName, int seed = int.MaxValue)
        {
            var record = new GameRecord(recordName, seed);
            SaveToDisk(record);
            Refresh();
            return record;
        }

        /// <summary>
        /// 删除一个存档
        /// </summary>
        /// <param name="record"></param>
        public static void Delete(GameRecord record)
        {
            var path = record.RecordFolderPath;
            // The recursive delete removes the whole slot folder, including any game data saved
            // beside record.dat.
            Directory.Delete(path, true);
            Refresh();
        }

        public static bool CheckName(string newName, out string errorNameMsg)
        {
            // Refreshing first lets the duplicate test below see the slots currently on disk.
            Refresh();
            errorNameMsg = String.Empty;
            //检查名字有效性
            char[] invalidChars = Path.GetInvalidFileNameChars();
            if (string.IsNullOrWhiteSpace(newName))
            {
                errorNameMsg = "存档名为空!";
                return false;
            }
            // Array.Find returns the char default '\0' when nothing matches, so a non-zero result
            // means an invalid file-name character was found.
            if (Array.Find(newName.ToCharArray(), c => invalidChars.Contains(c)) != 0)
            {
                errorNameMsg = "存档名含有非法字符!";
                return false;
            }
            if (AllRecords.ContainsKey(newName))
            {
                errorNameMsg = Localization.Localization.Get("存档名重复!");
                return false;
            }
            return true;
        }

        static private void SaveToDisk(GameRecord record)
        {
            var json = JsonNetUtility.ToJson(record);
            //保存
            FileUtility.Save(GamePath.Create("Saves", record.Name, RecordInfoFileName).UserPath, json);
            //刷新
            Refresh();
        }
    }
}
