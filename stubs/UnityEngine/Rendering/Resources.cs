// Stand-in for Unity's UnityEngine.Resources, written for this game; not Unity's code.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// The assets of a Unity project's Resources folders. Here the host registers them by path
    /// (e.g. a prefab asset made in Host.Prefabs()); Load gives the asset itself, not a copy.
    /// </summary>
    public static class Resources
    {
        private static readonly Dictionary<string, Object> _assets = new Dictionary<string, Object>();

        /// <summary>Stand-in only: makes asset loadable at path, replacing what was there.</summary>
        public static void Register(string path, Object asset)
        {
            _assets[path] = asset;
        }

        /// <summary>The asset at path if it is a T, else null.</summary>
        public static T Load<T>(string path) where T : Object
        {
            return _assets.TryGetValue(path, out var asset) ? asset as T : null;
        }
    }
}
