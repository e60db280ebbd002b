/*
 * Holds a table, loaded from the Addressables text asset GameAddresses.json, that maps folder
 * paths to the file and subfolder addresses they contain, and answers lookups on it.
 * InitializeAsync must finish before any lookup, since _gameAddresses is null until then.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using GalriTec.Common.Core;
using GalriTec.Common.Core.GameAssetsManager;
using UnityEngine;
using UnityEngine.AddressableAssets;

namespace GalriTec.Common.Core.GameAddresses
{
    [System.Serializable]
    public class AddressedFolder
    {
        public string Address;
        public List<string> FileAddresses;
        /// <summary>
        /// Each entry is looked up again as a folder path by GetAddressesAtPath.
        /// </summary>
        public List<string> FolderAddresses;
    }

    public static class GameAddresses
    {
        public const string GameAddressesPath = "GameAddresses.json";
        private static Dictionary<string, AddressedFolder> _gameAddresses;

        public static async Task InitializeAsync()
        {
            var textAsset = await Addressables.LoadAssetAsync<TextAsset>(GameAddressesPath);
            _gameAddresses = GalriTec.Common.Utility.JsonNetUtility.FromJson<Dictionary<string, AddressedFolder>>(textAsset.text, true);
            // The text has already been parsed into the dictionary, so the asset can be released
            // at once.
            Addressables.Release(textAsset);
        }

        public static List<string> GetAddressesAtPath(string folderPath, bool isRecursive = false)
        {
            var addresses = new List<string>();
            var root = GetAddressedFolder(folderPath);
            addresses.AddRange(root.FileAddresses);
            if (isRecursive)
            {
                // Only one level down: files of each direct subfolder are added, not those of its
                // own subfolders; e.g. folder A with file a1 and subfolder B holding b1 and
                // subfolder C gives a1, b1.
                foreach (var folderAddress in root.FolderAddresses)
                {
                    var subFolder = GetAddressedFolder(folderAddress);
                    addresses.AddRange(subFolder.FileAddresses);
                }
            }

            return addresses;
        }

        public static AddressedFolder GetAddressedFolder(string folderPath)
        {
            // An unknown path yields null instead of throwing.
            _gameAddresses.TryGetValue(folderPath, out var addressedFolder);
            return addressedFolder;
        }
    }
}
