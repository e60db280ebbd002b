/*
 * Loads a translation table and answers key lookups from it. It chooses between .txt files in the
 * player's Languages folder and internal ones listed in GameAddresses and loaded through
 * Addressables. InitializeAsync tries the DefaultLanguage from GetConfig(false), then from
 * GetConfig(true), then the first internal language. SetLanguageAsync prefers a player file over
 * an internal one of the same name. Each load that succeeds goes through SwitchLanguage, which
 * replaces the current LanguageData and saves the name when it differs from the config's
 * DefaultLanguage. GameAddresses.InitializeAsync must have run before internal languages are
 * listed.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using GalriTec.Common.Core;
using GalriTec.Common.Core.GameAddresses;
using GalriTec.Common.Core.GameAssetsManager;
using GalriTec.Common.Utility;
using UnityEngine;
using UnityEngine.AddressableAssets;

namespace GalriTec.Common.Core.Localization
{
    /// <summary>
    /// 游戏语言翻译系统
    /// </summary>
    public static class Localization
    {
        public const string LanguageFileExtension = ".txt";

        /// <summary>
        /// Rebuilt from disk on every read: the names, without extension, of the .txt files
        /// directly in the user Languages folder.
        /// </summary>
        public static List<string> PlayerLanguages
        {
            get
            {
                var languages = new List<string>();
                var languagesPath = GamePath.Create("Languages");
                var languageFiles = FileUtility.GetFilesAtRoot(languagesPath.UserPath, LanguageFileExtension);
                foreach (var languageFile in languageFiles)
                {
                    languages.Add(Path.GetFileNameWithoutExtension(languageFile.Name));
                }

                return languages;
            }
        }

        public static List<string> InternalLanguages
        {
            get
            {
                // Not recursive; GetAddressesAtPath returns a fresh list, so trimming names in
                // place changes no shared state.
                var languages = GameAddresses.GameAddresses.GetAddressesAtPath(GamePath.Create("Languages").AddressPath);
                for (var index = 0; index < languages.Count; index++)
                {
                    languages[index] = Path.GetFileNameWithoutExtension(languages[index]);
                }

                return languages;
            }
        }

        /// <summary>
        /// 获取当前语言名称
        /// </summary>
        public static string CurrentLanguageName => _curLanguage.Name;

        /// <summary>
        /// Placeholder so _curLanguage is never null before a language loads.
        /// </summary>
        private static LanguageData _curLanguage = new LanguageData("", "");
        private static LocalizationConfig _config = new LocalizationConfig();

        public static async Task InitializeAsync()
        {
            _config = GameConfig.GetConfig<LocalizationConfig>(false);
            // SetLanguageAsync returns false for a null or empty DefaultLanguage, so a config
            // without one falls through to the next source.
            if (_config != null && await SetLanguageAsync(_config.DefaultLanguage))
            {
                return;
            }

            _config = GameConfig.GetConfig<LocalizationConfig>(true);
            if (_config != null && await SetLanguageAsync(_config.DefaultLanguage))
            {
                return;
            }

            // The Count check short-circuits before an empty list is indexed; InternalLanguages is
            // built again for the index.
            if (InternalLanguages.Count == 0 || !await SetInternalLanguageAsync(InternalLanguages[0]))
            {
                Debug.LogError("语言文件加载失败!");
            }
        }

        /// <summary>
        /// Missing keys come back unchanged, so untranslated text shows the key itself.
        /// </summary>
        public static string Get(string key)
        {
            if (_curLanguage.Translations.TryGetValue(key, out var value))
            {
                return value;
            }

            Debug.LogWarning(key + " 没有对应的翻译");
            return key;
        }

        public static async Task<bool> SetLanguageAsync(string languageName)
        {
            if (string.IsNullOrEmpty(languageName))
            {
                return false;
            }

            // An empty player file falls through to the internal file of the same name.
            if (PlayerLanguages.Contains(languageName) && SetPlayerLanguage(languageName))
            {
                return true;
            }

            if (InternalLanguages.Contains(languageName) && await SetInternalLanguageAsync(languageName))
            {
                return true;
            }

            return false;
        }

        private static bool SetPlayerLanguage(string languageName)
        {
            var filePath = GamePath.Create("Languages", languageName + LanguageFileExtension).UserPath;
            var text = FileUtility.Load(filePath);
            if (string.IsNullOrEmpty(text))
            {
                return false;
            }

            SwitchLanguage(languageName, text);
            return true;
        }

        private static async Task<bool> SetInternalLanguageAsync(string languageName)
        {
            var filePath = GamePath.Create("Languages", languageName + LanguageFileExtension).AddressPath;
            var textAsset = await Addressables.LoadAssetAsync<TextAsset>(filePath);
            var text = textAsset.text;
            SwitchLanguage(languageName, text);
            // The text has already been read into LanguageData, so the asset can be released.
            Addressables.Release(textAsset);
            return true;
        }

        private static void SwitchLanguage(string languageName, string languageText)
        {
            SwitchLanguage(new LanguageData(languageName, languageText));
        }

        private static void SwitchLanguage(LanguageData languageData)
        {
            _curLanguage = languageData;
            // _config is null here when both GetConfig calls returned null and the first internal
            // language was loaded.
            if (_config == null)
            {
                _config = new LocalizationConfig();
            }

            // Saving only on a change means loading the configured default writes nothing; e.g.
            // with DefaultLanguage French, loading French saves nothing, while loading English
            // stores English.
            if (_config.DefaultLanguage != _curLanguage.Name)
            {
                // The built-in config is kept as loaded; the player's choice goes in a new one.
                if (_config == GameConfig.GetConfig<LocalizationConfig>(true)) _config = new LocalizationConfig();
                _config.DefaultLanguage = _curLanguage.Name;
                GameConfig.SaveConfig(_config);
                GameConfig.SaveAllConfigs();
            }

            Debug.Log($"当前语言 : {_curLanguage.Name}, 共计 {_curLanguage.Translations.Count} 个翻译项目.");
        }
    }
}
