/*
 * Tests GameRecord's save slots: name checks, creation, time updates, lookup and deletion. Also
 * tests GameSaver's store of SaveData keyed by ID, including a write to disk and a read back
 * through a fresh saver. StarHolder serves as the ISaveable, exchanging a WorldDataManagerData.
 * The tests delete the directories they create.
 */
using System.Collections.Generic;
using System.IO;
using GalriTec.Common;
using GalriTec.Common.Core.SaveGame;
using GalriTec.Common.Utility;
using GalriTec.LevelSystem;
using UnityEngine;
using Xunit;

public class SaveTests
{
    /// <summary>
    /// Save returns the holder's own Data object, which is why the saver can be checked with
    /// Assert.Same. Load casts, so any other SaveData type would throw InvalidCastException.
    /// </summary>
    private class StarHolder : ISaveable
    {
        public WorldDataManagerData Data = new WorldDataManagerData();
        public SaveData Save() => Data;
        public void Load(SaveData saveData) => Data = (WorldDataManagerData)saveData;
    }

    [Fact]
    public void GameRecordSlots()
    {
        var record = GameRecord.Create("TestSlot");
        try
        {
            // Rejected: a blank name, a name with a path separator, and the name of an existing
            // slot (with its error text checked). A new unique name passes.
            Assert.False(GameRecord.CheckName(" ", out _));
            Assert.False(GameRecord.CheckName("a/b", out _));
            Assert.False(GameRecord.CheckName("TestSlot", out var error));
            Assert.Equal("存档名重复!", error);
            Assert.True(GameRecord.CheckName("OtherSlot", out _));
            record.UpdateRecordTime();
            var loaded = GameRecord.AllRecords["TestSlot"];
            // After UpdateRecordTime, the slot found again through AllRecords must carry the same
            // create time, update time and seed.
            Assert.Equal((record.CreateTime, record.UpdateTime, record.Seed), (loaded.CreateTime, loaded.UpdateTime, loaded.Seed));
        }
        finally
        {
            GameRecord.Delete(record);
            Directory.Delete(GamePath.Create("Saves").UserPath);
            try { Directory.Delete(PathConfig.GameDataPath); } catch (IOException) { } // kept when others use it
        }
        // Once its only slot is deleted, the registry is empty.
        Assert.Empty(GameRecord.AllRecords);
    }

    [Fact]
    public void GameSaverKeepsDataById()
    {
        var path = Path.Combine(Application.dataPath, "SaverTest", "save.dat");
        var id = ID.AllocConst("WorldDataManager");
        var holder = new StarHolder();
        holder.Data.WorldNameToStarCount["Level1"] = 3;
        holder.Data.WorldNameToLocalRanking["Level1"] = new List<float> { 12.5f };
        var saver = new GameSaver(path);
        // Loading an ID that has never been saved reports false.
        Assert.False(saver.Load(holder, id));
        saver.Save(holder, id);
        // GetData hands back the same object that was saved.
        Assert.Same(holder.Data, saver.GetData(id));
        saver.SaveToDisk();
        // RemoveData is true when an entry existed, and afterwards GetData gives null.
        Assert.True(saver.RemoveData(id));
        Assert.Null(saver.GetData(id));
        saver.Save(holder, id);
        saver.Close();
        // The saver holds nothing after Close. The file read below was written by the earlier
        // SaveToDisk.
        Assert.True(saver.IsEmpty);

        var loaded = new GameSaver(path);
        loaded.LoadFromDisk();
        // The directory is removed right after LoadFromDisk, so the Load below must work from what
        // was read into memory.
        Directory.Delete(Path.GetDirectoryName(path), true);
        var other = new StarHolder();
        // A new ID allocated from the same name must find the entry stored under the first one.
        Assert.True(loaded.Load(other, ID.AllocConst("WorldDataManager")));
        Assert.Equal(3, other.Data.WorldNameToStarCount["Level1"]);
        Assert.Equal(12.5f, other.Data.WorldNameToLocalRanking["Level1"][0]);
    }
}
