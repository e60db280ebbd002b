/*
 * Keeps per-world progress, the stars earned and a short list of best completion times, and
 * persists it through the game saver under one fixed ID. It loads saved data when the singleton
 * wakes, and every successful change saves again at once. Save hands over the live dictionaries
 * themselves, and Load replaces them with the loaded ones.
 */
using System;
using System.Collections.Generic;
using GalriTec.Common.Base;
using GalriTec.Common.Core.SaveGame;
using GalriTec.Common.Utility;
using GalriTec.GameApplications;
using UnityEngine;

namespace GalriTec.LevelSystem
{
    [Serializable]
    public class WorldDataManagerData : SaveData
    {
        public Dictionary<string,int> WorldNameToStarCount = new Dictionary<string, int>();
        public Dictionary<string, List<float>> WorldNameToLocalRanking = new Dictionary<string, List<float>>();
    }
    
    public class WorldDataManager : Singleton<WorldDataManager>, ISaveable
    {
        private readonly ID _id = ID.AllocConst("WorldDataManager");
        
        public const int MaxLocalRankingCount = 5;

        /// <summary>
        /// 世界名字对应的关卡中获得的星星数
        /// </summary>
        private Dictionary<string,int> _worldNameToStarCount = new Dictionary<string, int>();

        /// <summary>
        ///     世界名字对应的 本地前5名的排行榜
        /// </summary>
        private Dictionary<string, List<float>> _worldNameToLocalRanking = new Dictionary<string, List<float>>();

        public SaveData Save()
        {
            return new WorldDataManagerData()
            {
                WorldNameToLocalRanking = _worldNameToLocalRanking,
                WorldNameToStarCount = _worldNameToStarCount
            };
        }

        public void Load(SaveData saveData)
        {
            // Assumes the saver passes back a WorldDataManagerData; the as cast yields null for
            // any other type.
            var data = saveData as WorldDataManagerData;
            _worldNameToLocalRanking = data.WorldNameToLocalRanking;
            _worldNameToStarCount = data.WorldNameToStarCount;
        }

        protected override void OnAwake()
        {
            GameApplication.GameSaver.Load(this, _id);
        }

        /// <summary>
        ///     获取在特定世界中获得的星星数
        /// </summary>
        /// <param name="worldName"></param>
        /// <returns></returns>
        public int GetWorldStarCount(string worldName)
        {
            if (_worldNameToStarCount.TryGetValue(worldName, out var starCount)) return starCount;
            return 0;
        }

        /// <summary>
        ///     设置在特定世界中获得的星星数
        /// </summary>
        /// <param name="worldName"></param>
        /// <param name="starCount"></param>
        public void SetWorldStarCount(string worldName, int starCount)
        {
            // Overwrites the stored count unconditionally, so a lower value replaces a higher one.
            if (_worldNameToStarCount.ContainsKey(worldName))
            {
                _worldNameToStarCount[worldName] = starCount;
            }
            else
            {
                _worldNameToStarCount.Add(worldName, starCount);
            }

            GameApplication.GameSaver.Save(this, _id);
        }

        /// <summary>
        ///     取得本地 某个关卡排行榜
        /// </summary>
        /// <param name="worldName"></param>
        /// <returns></returns>
        public List<float> GetWorldLocalRanking(string worldName)
        {
            // Returns the stored list itself, so changes by the caller alter the ranking; a world
            // without records gets a fresh empty list that is not stored.
            if (_worldNameToLocalRanking.TryGetValue(worldName, out var list)) return list;
            return new List<float>();
        }

        /// <summary>
        ///     尝试插入新的排名，如果成功，返回索引(0开始)，如果为负数就表示没插入成功
        ///     <para>会自动保存</para>
        /// </summary>
        /// <param name="worldName"></param>
        /// <param name="newCompleteTime"></param>
        /// <returns></returns>
        public int TryInsertWorldLocalRanking(string worldName, float newCompleteTime)
        {
            // Times rank ascending, lower being better; rank stays -1 unless the time is placed.
            var rank = -1;
            if (_worldNameToLocalRanking.TryGetValue(worldName, out var list))
            {
                // Sorting first keeps the scan correct even if a loaded list was out of order.
                list.Sort();

                // The loop runs at most MaxLocalRankingCount times. With a full list 10, 12, 15,
                // 20, 25, a time of 11 is inserted at index 1, the list grows to six and 25 is
                // dropped, returning 1. A time of 30 never beats an entry and index 5 is never
                // reached, so -1 is returned and nothing is saved. With 10, 12, 15 a time of 20 is
                // appended at index 3.
                for (var i = 0; i < MaxLocalRankingCount; i++)
                {
                    //已到表尾且未满，直接将数据插在最后
                    if (i == list.Count)
                    {
                        rank = i;
                        list.Add(newCompleteTime);
                        break;
                    }

                    // Strict comparison puts a time equal to an existing entry after it.
                    if (newCompleteTime < list[i])
                    {
                        rank = i;
                        list.Insert(i, newCompleteTime);
                        //如果表还是小于最大容量，则直接退出
                        if (list.Count <= MaxLocalRankingCount)
                            break;
                        //不然就trim掉最后一个数据
                        list.RemoveAt(list.Count - 1);
                        break;
                    }
                }
            }
            else
            {
                // The first record for a world always ranks first.
                var newList = new List<float>();
                newList.Add(newCompleteTime);
                _worldNameToLocalRanking.Add(worldName, newList);
                rank = 0;
            }

            if (rank >= 0)
                GameApplication.GameSaver.Save(this, _id);

            return rank;
        }
    }
}
