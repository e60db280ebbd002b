// Stand-in for Unity Addressables' UnityEngine.AddressableAssets.Addressables, written for this game; not Unity's code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine.ResourceManagement.AsyncOperations;

namespace UnityEngine.AddressableAssets
{
    /// <summary>
    /// Loads by address as Unity's Addressables do, through handles that finish in the next frame.
    /// Text assets are the files under &lt;Application.dataPath&gt;/GameAssets/&lt;address&gt;; a loaded
    /// asset is shared by its loads and destroyed when the last one is released. Prefabs are the
    /// ones the host registered by address.
    /// </summary>
    public static class Addressables
    {
        public enum MergeMode
        {
            UseFirst = 0,
            Union = 1,
            Intersection = 2,
        }

        private sealed class Loaded
        {
            public TextAsset Asset;
            public int Count;
        }

        private static readonly Dictionary<string, Loaded> _loaded = new Dictionary<string, Loaded>();
        private static readonly Dictionary<string, GameObject> _prefabs = new Dictionary<string, GameObject>();
        private static readonly HashSet<GameObject> _instances = new HashSet<GameObject>();

        /// <summary>Stand-in only: makes prefab (a prefab asset) the one InstantiateAsync(address) clones.</summary>
        public static void RegisterPrefab(string address, GameObject prefab)
        {
            _prefabs[address] = prefab;
        }

        /// <summary>Only TextAssets load; a missing file fails with a null Result.</summary>
        public static AsyncOperationHandle<TObject> LoadAssetAsync<TObject>(object key)
        {
            return new AsyncOperationHandle<TObject>(new Operation(() =>
            {
                var asset = typeof(TObject).IsAssignableFrom(typeof(TextAsset)) ? Load(key as string) : null;
                if (asset == null)
                {
                    Debug.LogError("Addressables: no " + typeof(TObject).Name + " at address \"" + key + "\"");
                }
                return asset;
            }));
        }

        /// <summary>
        /// The assets of the keys (addresses), calling callback for each: Union gives every one
        /// found, UseFirst the first found, Intersection the one asset every key names. It fails
        /// (null Result) when no key is found.
        /// </summary>
        public static AsyncOperationHandle<IList<TObject>> LoadAssetsAsync<TObject>(IEnumerable keys, Action<TObject> callback, MergeMode mode)
        {
            var addresses = new List<string>();
            foreach (var key in keys)
            {
                addresses.Add(key as string);
            }
            return new AsyncOperationHandle<IList<TObject>>(new Operation(() =>
            {
                if (!typeof(TObject).IsAssignableFrom(typeof(TextAsset)))
                {
                    return null;
                }
                var found = new List<TObject>();
                foreach (var address in addresses)
                {
                    if (mode == MergeMode.Intersection && addresses.Exists(other => other != address))
                    {
                        break;
                    }
                    var asset = Load(address);
                    if (asset != null && !found.Contains((TObject)(object)asset))
                    {
                        found.Add((TObject)(object)asset);
                        if (mode == MergeMode.UseFirst)
                        {
                            break;
                        }
                    }
                }
                if (found.Count == 0)
                {
                    return null;
                }
                foreach (var asset in found)
                {
                    callback?.Invoke(asset);
                }
                return (IList<TObject>)found;
            }));
        }

        /// <summary>Clones the prefab registered at key into the active scene; an unknown key fails.</summary>
        public static AsyncOperationHandle<GameObject> InstantiateAsync(object key)
        {
            return new AsyncOperationHandle<GameObject>(new Operation(() =>
            {
                if (!(key is string address) || !_prefabs.TryGetValue(address, out var prefab) || prefab == null)
                {
                    Debug.LogError("Addressables: no prefab at address \"" + key + "\"");
                    return null;
                }
                var instance = Object.Instantiate(prefab);
                _instances.Add(instance);
                return instance;
            }));
        }

        /// <summary>Gives back one load of a loaded asset, or of each in a list of them; the last one destroys it.</summary>
        public static void Release<TObject>(TObject obj)
        {
            if (obj is IList assets)
            {
                foreach (var asset in assets)
                {
                    Release(asset);
                }
                return;
            }
            foreach (var pair in _loaded)
            {
                if (ReferenceEquals(pair.Value.Asset, obj))
                {
                    pair.Value.Count--;
                    if (pair.Value.Count <= 0)
                    {
                        _loaded.Remove(pair.Key);
                        Object.Destroy(pair.Value.Asset);
                    }
                    return;
                }
            }
        }

        /// <summary>Destroys the instance; true if InstantiateAsync made it.</summary>
        public static bool ReleaseInstance(GameObject instance)
        {
            if (instance == null)
            {
                return false;
            }
            bool known = _instances.Remove(instance);
            Object.Destroy(instance);
            return known;
        }

        /// <summary>The text asset at address, counting one more load of it; null if there is no such file.</summary>
        private static TextAsset Load(string address)
        {
            if (address == null)
            {
                return null;
            }
            if (!_loaded.TryGetValue(address, out var loaded) || loaded.Asset == null)
            {
                var path = Path.Combine(Application.dataPath, "GameAssets", address);
                if (!File.Exists(path))
                {
                    return null;
                }
                var asset = new TextAsset(File.ReadAllText(path)) { name = Path.GetFileNameWithoutExtension(address) };
                loaded = new Loaded { Asset = asset };
                _loaded[address] = loaded;
            }
            loaded.Count++;
            return loaded.Asset;
        }
    }
}
