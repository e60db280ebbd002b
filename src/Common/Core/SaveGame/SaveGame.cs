/*
 * GameSaver keeps, for one save file path, a map from ID to the SaveData snapshot of an ISaveable
 * object. Objects hand in snapshots through Save and get them back through Load. Disk I/O happens
 * only in LoadFromDisk and SaveToDisk, which wrap the map in GameData for JSON. Close passes every
 * stored ID to ID.Recycle and empties the map.
 */
using System;
using System.Collections.Generic;
using GalriTec.Common.Core.UIManager;
using JetBrains.Annotations;
using UnityEngine;
using GalriTec.Common.Utility;

namespace GalriTec.Common.Core.SaveGame
{
    /// <summary>
    /// 暂存到文件的类
    /// </summary>
    [Serializable]
    public abstract class SaveData
    {
    }

    /// <summary>
    /// 游戏世界的保存数据
    /// </summary>
    [Serializable]
    public sealed class GameData
    {
        public Dictionary<ID, SaveData> SaveData;
    }

    public sealed class GameSaver
    {
        private readonly string _savePath;

        /// <summary>
        /// 当前游戏数据
        /// </summary>
        private Dictionary<ID, SaveData> _saveData = new ();

        public bool IsEmpty => _saveData.Count == 0;

        /// <summary>
        /// 初始化存档器，不进行任何事情
        /// 开始或者退出时，需要使用 Load/Save
        /// </summary>
        /// <param name="savePath"></param>
        public GameSaver(string savePath)
        {
            _savePath = savePath;
        }

        /// <summary>
        /// 关闭
        /// </summary>
        public void Close()
        {
            // The keys are copied into a stack first, so the recycling loop does not enumerate the
            // dictionary itself.
            Stack<ID> ids = new Stack<ID>(_saveData.Keys);
            while (ids.Count > 0)
            {
                ID.Recycle(ids.Pop());
            }
            _saveData.Clear();
        }

        /// <summary>
        /// 从本地存储中载入
        /// </summary>
        public void LoadFromDisk()
        {
            var json = FileUtility.Load(_savePath);
            var gameData =  JsonNetUtility.FromJson<GameData>(json, true);
            // 如果储存的信息位空
            if (gameData == null)
            {
                Debug.Log("Saver 加载了一个新的存档");
                return;
            }
            // A loaded file replaces the whole map, so entries stored before loading are dropped
            // rather than merged; when the file yields no data the current map is kept.
            _saveData = gameData.SaveData;
        }
        
        /// <summary>
        /// 存到本地
        /// </summary>
        public void SaveToDisk()
        {
            var json = JsonNetUtility.ToJson(new GameData(){SaveData = _saveData}, true);
            FileUtility.Save(_savePath, json);
        }
        
        /// <summary>
        /// 将储存器中的SaveData保存到字典中存储（地图类型）
        /// </summary>
        public void Save([NotNull] ISaveable saveable, ID id)
        {
            // Saving again under the same ID overwrites the earlier snapshot.
            _saveData[id] = saveable.Save();
            Debug.Log($"储存, 当前共{_saveData.Count}个储存项.");
            foreach (var kv in _saveData)
            {
                Debug.Log(kv.Key.ToString());
            }
        }
        
        /// <summary>
        /// 执行ISaveable下的Load，如果加载不到将返回false
        /// </summary>
        public bool Load([NotNull] ISaveable saveable, ID id)
        {
            // Returns false without touching saveable when nothing is stored for the ID.
            if (!_saveData.ContainsKey(id))
            {
                Debug.Log("没有储存过这个ID" + id);
                return false;
            }

            saveable.Load(_saveData[id]);
            return true;
        }
        
        /// <summary>
        /// Returns null rather than throwing when the ID is unknown.
        /// </summary>
        public SaveData GetData(ID id)
        {
            if (!_saveData.ContainsKey(id))
            {
                return null;
            }

            return _saveData[id];
        }

        /// <summary>
        /// 主动删除一个数据
        /// 返回删除是否成功
        /// </summary>
        public bool RemoveData(ID id)
        {
            // True only when an entry for the ID existed and was removed.
            if (_saveData.Remove(id))
            {
                return true;
            }

            return false;
        }
    }
}
