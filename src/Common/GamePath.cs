/*
 * Value type that holds a relative folder path in the platform's separator form. It resolves that
 * path against the PathConfig roots for asset-database, asset system and user data locations, or
 * returns it as a forward-slash address. Create starts from one folder and appends each segment
 * through Combine, which returns a new value each time.
 */
using System.IO;

namespace GalriTec.Common
{
    public struct GamePath
    {
        private readonly string _folderName;

        public string AssetDatabasePath
        {
            get { return Path.Combine(PathConfig.GameAssetDatabasePath, _folderName); }
        }

        public string AddressPath
        {
            // With "UI/Menus" stored as "UI\Menus" on Windows, this returns "UI/Menus". On a
            // default GamePath the folder name is null, and this throws.
            get { return _folderName.Replace('\\', '/'); }
        }

        public string AssetSystemPath
        {
            get { return Path.Combine(PathConfig.GameAssetSystemPath, _folderName); }
        }
        

        public string UserPath
        {
            get { return Path.Combine(PathConfig.GameDataPath, _folderName); }
        }

        private GamePath(string folderName)
        {
            // Both slash kinds are normalised so that segments from either source combine into one
            // consistent form.
            _folderName = folderName
                .Replace('/', Path.DirectorySeparatorChar)
                .Replace('\\', Path.DirectorySeparatorChar);
        }

        public GamePath Combine(string path)
        {
            return new GamePath(Path.Combine(_folderName, path));
        }

        /// <summary>
        /// With no extra segments this is the folder alone; each later segment goes through
        /// Path.Combine, so a rooted segment replaces what came before.
        /// </summary>
        public static GamePath Create(string folderName, params string[] paths)
        {
            var res = new GamePath(folderName);
            foreach (var p in paths)
            {
                res = res.Combine(p);
            }
            return res;
        }

    }
}
