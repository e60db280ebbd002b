// Stand-in for Unity's UnityEngine.SceneManagement, written for this game; not Unity's code.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single,
        Additive
    }

    /// <summary>
    /// Only Physics2D is defined in this stub, unlike Unity's enum, which also has None and
    /// Physics3D. A default CreateSceneParameters holds 0 and so gets no local 2D physics.
    /// </summary>
    public enum LocalPhysicsMode
    {
        Physics2D = 1
    }

    public struct CreateSceneParameters
    {
        public LocalPhysicsMode localPhysicsMode;

        public CreateSceneParameters(LocalPhysicsMode physicsMode)
        {
            localPhysicsMode = physicsMode;
        }
    }

    /// <summary>
    /// What a scene holds: its name, load state, physics mode and root objects.
    /// </summary>
    internal sealed class SceneData
    {
        internal string Name;
        internal bool Loaded;
        internal bool LocalPhysics2D;
        internal readonly List<GameObject> Roots = new List<GameObject>();
    }

    public struct Scene
    {
        internal readonly SceneData Data;

        internal Scene(SceneData data)
        {
            Data = data;
        }

        public string name => Data?.Name;

        public bool isLoaded => Data != null && Data.Loaded;

        internal bool HasLocalPhysics2D => Data != null && Data.LocalPhysics2D;

        public GameObject[] GetRootGameObjects()
        {
            return Data == null ? new GameObject[0] : Data.Roots.Where(go => !go.IsDestroyed).ToArray();
        }

        public PhysicsScene2D GetPhysicsScene2D()
        {
            return PhysicsScene2D.ForScene(this);
        }

        public static bool operator ==(Scene a, Scene b)
        {
            return a.Data == b.Data;
        }

        public static bool operator !=(Scene a, Scene b)
        {
            return a.Data != b.Data;
        }

        public override bool Equals(object other)
        {
            return other is Scene scene && scene == this;
        }

        public override int GetHashCode()
        {
            return Data == null ? 0 : Data.GetHashCode();
        }
    }

    /// <summary>
    /// Loads the scenes that the host registered a builder for, additively, a frame after the call.
    /// </summary>
    public static class SceneManager
    {
        private static readonly Dictionary<string, Action> Builders = new Dictionary<string, Action>();
        private static readonly List<SceneData> Loaded = new List<SceneData>();
        private static readonly Stack<Scene> CreationTargets = new Stack<Scene>();
        private static Scene _activeScene;

        internal static readonly Scene PrefabAssets = new Scene(new SceneData { Name = "PrefabAssets" });
        internal static readonly Scene DontDestroyOnLoadScene = new Scene(new SceneData { Name = "DontDestroyOnLoad", Loaded = true });

        /// <summary>
        /// Every loaded scene in load order, the DontDestroyOnLoad scene last.
        /// </summary>
        internal static IEnumerable<Scene> LoadedScenes
        {
            get
            {
                foreach (var data in Loaded.ToList())
                {
                    yield return new Scene(data);
                }

                yield return DontDestroyOnLoadScene;
            }
        }

        /// <summary>
        /// The scene that new GameObjects go to: the one being built or cloned into, else the active
        /// scene.
        /// </summary>
        internal static Scene CreationTarget => CreationTargets.Count > 0 ? CreationTargets.Peek() : GetActiveScene();

        internal static void PushCreationTarget(Scene scene)
        {
            CreationTargets.Push(scene);
        }

        internal static void PopCreationTarget()
        {
            CreationTargets.Pop();
        }

        /// <summary>
        /// Stand-in: the host registers what a scene holds; the builder makes its objects.
        /// </summary>
        public static void RegisterScene(string name, Action build)
        {
            Builders[name] = build;
        }

        public static Scene GetActiveScene()
        {
            // With no loaded active scene, this stub hands out the DontDestroyOnLoad scene, which
            // Unity never makes the active scene.
            return _activeScene.isLoaded ? _activeScene : DontDestroyOnLoadScene;
        }

        public static Scene GetSceneByName(string name)
        {
            var data = Loaded.FirstOrDefault(s => s.Name == name);
            return new Scene(data);
        }

        /// <summary>
        /// Loads at once (the first scene of the player).
        /// </summary>
        public static void LoadScene(string sceneName)
        {
            // This stub builds the scene at once and additively, unloading nothing, unlike Unity,
            // whose LoadScene defaults to Single mode and finishes loading in the next frame.
            Build(sceneName);
        }

        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
        {
            if (!Builders.ContainsKey(sceneName))
            {
                Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings.");
                return null;
            }

            var operation = new AsyncOperation();
            EngineLoop.NextFrame(() =>
            {
                if (mode == LoadSceneMode.Single)
                {
                    foreach (var data in Loaded.ToList())
                    {
                        Unload(data);
                    }
                }

                var scene = Build(sceneName);
                if (mode == LoadSceneMode.Single)
                {
                    _activeScene = scene;
                }

                operation.Complete();
            });
            return operation;
        }

        private static Scene Build(string sceneName)
        {
            var scene = new Scene(new SceneData { Name = sceneName, Loaded = true });
            Loaded.Add(scene.Data);
            if (!_activeScene.isLoaded)
            {
                _activeScene = scene;
            }

            Lifecycle.Suspend();
            PushCreationTarget(scene);
            try
            {
                Builders[sceneName]();
            }
            finally
            {
                PopCreationTarget();
                Lifecycle.Resume();
            }

            foreach (var root in scene.GetRootGameObjects())
            {
                Lifecycle.Activate(root);
            }

            return scene;
        }

        public static AsyncOperation UnloadSceneAsync(string sceneName)
        {
            return UnloadSceneAsync(GetSceneByName(sceneName));
        }

        public static AsyncOperation UnloadSceneAsync(Scene scene)
        {
            if (!scene.isLoaded)
            {
                Debug.LogError("Scene to unload is invalid");
                return null;
            }

            var operation = new AsyncOperation();
            EngineLoop.NextFrame(() =>
            {
                Unload(scene.Data);
                operation.Complete();
            });
            return operation;
        }

        private static void Unload(SceneData data)
        {
            if (!data.Loaded)
            {
                return;
            }

            foreach (var root in data.Roots.ToList())
            {
                Object.DestroyImmediate(root);
            }

            data.Loaded = false;
            Loaded.Remove(data);
        }

        public static Scene CreateScene(string sceneName, CreateSceneParameters parameters)
        {
            var data = new SceneData
            {
                Name = sceneName,
                Loaded = true,
                LocalPhysics2D = parameters.localPhysicsMode == LocalPhysicsMode.Physics2D
            };
            Loaded.Add(data);
            return new Scene(data);
        }

        public static void MoveGameObjectToScene(GameObject go, Scene scene)
        {
            if (go.transform.parent != null)
            {
                Debug.LogError("Gameobject is not a root in a scene");
                return;
            }

            bool wasLive = go.IsLive;
            go.scene.Data.Roots.Remove(go);
            go.scene = scene;
            scene.Data.Roots.Add(go);
            Lifecycle.LiveChanged(go, wasLive);
        }
    }
}
