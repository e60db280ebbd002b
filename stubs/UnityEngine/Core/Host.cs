// Stand-in for what Unity's player does at start (no Unity code): prefab assets, the first scene
// and the [RuntimeInitializeOnLoadMethod] methods. Written for this game's host, Boot.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Host
    {
        /// <summary>
        /// Objects made inside the returned scope are prefab assets: in no scene, never awakened,
        /// updated or found.
        /// </summary>
        public static IDisposable Prefabs()
        {
            SceneManager.PushCreationTarget(SceneManager.PrefabAssets);
            return new Scope(SceneManager.PopCreationTarget);
        }

        /// <summary>
        /// Loads the first scene, then calls the [RuntimeInitializeOnLoadMethod] methods of the
        /// given assemblies, as the player does.
        /// </summary>
        public static void Start(string firstScene, params Assembly[] assemblies)
        {
            EngineLoop.Install();
            SceneManager.LoadScene(firstScene);
            var methods = assemblies.SelectMany(a => a.GetTypes())
                .SelectMany(t => t.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                .Where(m => m.GetCustomAttribute<RuntimeInitializeOnLoadMethodAttribute>() != null);
            foreach (var method in methods)
            {
                try
                {
                    method.Invoke(null, null);
                }
                catch (TargetInvocationException e)
                {
                    Debug.LogException(e.InnerException ?? e);
                }
            }
        }

        private sealed class Scope : IDisposable
        {
            private Action _onDispose;

            internal Scope(Action onDispose)
            {
                _onDispose = onDispose;
            }

            public void Dispose()
            {
                _onDispose?.Invoke();
                _onDispose = null;
            }
        }
    }
}
