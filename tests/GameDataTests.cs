/*
 * Checks how the game's configs and languages load from built-in and player files, driving their
 * async initializers one frame at a time on EngineLoop. Run starts a call and steps frames until
 * its task completes; Init reinitializes GameAddresses, then GameConfig, then optionally
 * Localization, each finished before the next. The tests share this static state and the player's
 * files on disk, so each one ends with Clean in a finally block, whether or not its assertions
 * pass.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using GalriTec.Common;
using GalriTec.Common.Core;
using GalriTec.Common.Core.GameAddresses;
using GalriTec.Common.Core.Localization;
using GalriTec.Common.Utility;
using UnityEngine;
using Xunit;

public class GameDataTests
{
    private class PlainConfig : ConfigData
    {
        public int Value = 1;
    }

    /// <summary>Starts the call on the frame loop and runs frames until it has finished.</summary>
    private static T Run<T>(Func<Task<T>> start)
    {
        EngineLoop.Install();
        var task = start();
        // Capped at 100 frames, so a task that never completes fails the test instead of hanging
        // it.
        for (int i = 0; !task.IsCompleted; i++)
        {
            Assert.True(i < 100, "the task did not finish");
            EngineLoop.Step();
        }
        // IsCompleted is also true for a faulted task, so its exception is rethrown here, wrapped
        // in an AggregateException.
        return task.Result;
    }

    /// <summary>
    /// Wraps a plain Task as a Task&lt;int&gt; that yields 0, so the same frame loop drives it.
    /// </summary>
    private static void Run(Func<Task> start) => Run(async () => { await start(); return 0; });

    private static void Init(bool language = true)
    {
        Run(GameAddresses.InitializeAsync);
        Run(GameConfig.InitializeAsync);
        if (language) Run(Localization.InitializeAsync);
    }

    /// <summary>Deletes the player's configs and languages and reloads, back to the built-in Chinese.</summary>
    private static void Clean()
    {
        foreach (var folder in new[] { "Configs", "Languages" })
        {
            if (Directory.Exists(GamePath.Create(folder).UserPath)) Directory.Delete(GamePath.Create(folder).UserPath, true);
        }
        // A non-recursive delete throws IOException on a folder that isn't empty, which is caught.
        try { Directory.Delete(PathConfig.GameDataPath); } catch (IOException) { } // kept when others use it
        Init();
    }

    [Fact]
    public void LocalizationPicksAndSavesLanguage()
    {
        var playerFile = GamePath.Create("Languages", "English.txt").UserPath;
        try
        {
            Init();
            Assert.Equal("Chinese", Localization.CurrentLanguageName); // no player config: the built-in one
            FileUtility.Save(playerFile, "存档名重复!=Player's own!");
            Assert.True(Run(() => Localization.SetLanguageAsync("English")));
            Assert.Equal("Player's own!", Localization.Get("存档名重复!"));
            // A key with no translation comes back unchanged.
            Assert.Equal("no.such.key", Localization.Get("no.such.key"));
            File.Delete(playerFile);
            Init(); // the switch was saved as the player's config
            Assert.Equal("English", Localization.CurrentLanguageName);
            // With the player's file deleted, the text now comes from the built-in English
            // language.
            Assert.Equal("Duplicate save name!", Localization.Get("存档名重复!"));
            GameConfig.SaveConfig(new LocalizationConfig { DefaultLanguage = "Klingon" });
            GameConfig.SaveAllConfigs();
            Init();
            Assert.Equal("Chinese", Localization.CurrentLanguageName); // unknown player language: the built-in one
        }
        finally
        {
            Clean();
        }
    }

    [Fact]
    public void GameConfigBuiltInAndUser()
    {
        try
        {
            Init(false);
            var builtIn = GameConfig.GetConfig<LocalizationConfig>(true);
            Assert.Equal("Chinese", builtIn.DefaultLanguage);
            // With no user config, the plain GetConfig returns the built-in instance itself.
            Assert.Same(builtIn, GameConfig.GetConfig<LocalizationConfig>()); // no user config yet
            GameConfig.SaveConfig(new LocalizationConfig { DefaultLanguage = "English" });
            GameConfig.SaveAllConfigs();
            Init(false);
            Assert.Equal("English", GameConfig.GetConfig<LocalizationConfig>().DefaultLanguage);
            Assert.Equal("Chinese", GameConfig.GetConfig<LocalizationConfig>(true).DefaultLanguage);
            Assert.True(File.Exists(GamePath.Create("Configs", "LocalizationConfig.json").UserPath));
        }
        finally
        {
            Clean();
        }
    }

    [Fact]
    public void ConfigWithoutUserConfigIsNotSaved()
    {
        try
        {
            // Runs without Init, so this PlainConfig is saved into whatever state the previous
            // test left.
            GameConfig.SaveConfig(new PlainConfig());
            GameConfig.SaveAllConfigs();
            Assert.Null(GameConfig.GetConfig<PlainConfig>());
            Assert.False(Directory.Exists(GamePath.Create("Configs").UserPath));
        }
        finally
        {
            Clean();
        }
    }
}
