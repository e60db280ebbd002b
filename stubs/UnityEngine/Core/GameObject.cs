// Stand-in for Unity's UnityEngine.GameObject, written for this game; not Unity's code.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public enum SendMessageOptions
    {
        RequireReceiver,
        DontRequireReceiver
    }

    /// <summary>
    /// A named object holding components, with a transform, active state, tag, layer and scene.
    /// </summary>
    public sealed class GameObject : Object
    {
        internal readonly List<Component> ComponentList = new List<Component>();
        private Transform _transform;
        private bool _activeSelf = true;
        private Scene _scene;

        /// <summary>
        /// A plain field with no range check, while Unity accepts only layers 0 to 31 and logs an
        /// error for any other value.
        /// </summary>
        public int layer;
        /// <summary>
        /// Any string can be set here, while Unity throws for a tag that is not defined in the
        /// project's tag list.
        /// </summary>
        public string tag = "Untagged";

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name) : this(name, new Type[0])
        {
        }

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            var transformType = components.FirstOrDefault(t => typeof(Transform).IsAssignableFrom(t)) ?? typeof(Transform);
            _transform = (Transform)Activator.CreateInstance(transformType);
            _transform.Attach(this);
            ComponentList.Add(_transform);
            _scene = SceneManager.CreationTarget;
            _scene.Data.Roots.Add(this);
            foreach (var type in components)
            {
                if (!typeof(Transform).IsAssignableFrom(type))
                {
                    AddComponent(type);
                }
            }
        }

        public Transform transform => _transform;

        public GameObject gameObject => this;

        /// <summary>
        /// The scene of the root object; prefab assets have a scene that is never loaded.
        /// </summary>
        public Scene scene
        {
            get => _transform.parent == null ? _scene : _transform.root.gameObject._scene;
            internal set => _scene = value;
        }

        public bool activeSelf => _activeSelf;

        public bool activeInHierarchy => _activeSelf && !IsDestroyed && (_transform.parent == null || _transform.parent.gameObject.activeInHierarchy);

        /// <summary>
        /// True when the object is active in a loaded scene, so its components take part in the loop.
        /// </summary>
        internal bool IsLive => activeInHierarchy && scene.isLoaded;

        public void SetActive(bool value)
        {
            if (_activeSelf == value)
            {
                return;
            }

            bool wasLive = IsLive;
            _activeSelf = value;
            Lifecycle.LiveChanged(this, wasLive);
        }

        public bool CompareTag(string tag)
        {
            return this.tag == tag;
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            if (type.GetCustomAttribute<DisallowMultipleComponent>() != null && GetComponent(type) != null)
            {
                Debug.LogWarning("Can't add component " + type.Name + " twice to " + name);
                return null;
            }

            foreach (RequireComponent require in type.GetCustomAttributes<RequireComponent>(true))
            {
                foreach (var required in new[] { require.m_Type0, require.m_Type1, require.m_Type2 })
                {
                    if (required != null && GetComponent(required) == null)
                    {
                        AddComponent(required);
                    }
                }
            }

            var component = AddComponentRaw(type);
            if (IsLive && !Lifecycle.Suspended)
            {
                Lifecycle.Activate(component);
            }

            return component;
        }

        /// <summary>
        /// Adds the component without required components or lifecycle calls; a Transform subclass
        /// replaces the current transform, keeping its place in the hierarchy.
        /// </summary>
        internal Component AddComponentRaw(Type type)
        {
            var component = (Component)Activator.CreateInstance(type);
            if (component is Transform newTransform)
            {
                newTransform.ReplaceTransform(_transform);
                ComponentList[ComponentList.IndexOf(_transform)] = newTransform;
                _transform = newTransform;
                newTransform.Attach(this);
                return newTransform;
            }

            component.Attach(this);
            ComponentList.Add(component);
            return component;
        }

        internal void RemoveComponent(Component component)
        {
            ComponentList.Remove(component);
        }

        public T GetComponent<T>()
        {
            foreach (var component in ComponentList)
            {
                if (component is T found && !component.IsDestroyed)
                {
                    return found;
                }
            }

            return default;
        }

        public Component GetComponent(Type type)
        {
            return ComponentList.FirstOrDefault(c => type.IsInstanceOfType(c) && !c.IsDestroyed);
        }

        public T[] GetComponents<T>()
        {
            return ComponentList.Where(c => !c.IsDestroyed).OfType<T>().ToArray();
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var result = new List<T>();
            CollectInChildren(this, includeInactive, result);
            return result.ToArray();
        }

        private static void CollectInChildren<T>(GameObject go, bool includeInactive, List<T> result)
        {
            if (!includeInactive && !go.activeInHierarchy)
            {
                return;
            }

            result.AddRange(go.GetComponents<T>());
            foreach (var child in go._transform.Children.ToList())
            {
                CollectInChildren(child.gameObject, includeInactive, result);
            }
        }

        public T GetComponentInParent<T>()
        {
            // Searches this object and its parents whatever their active state, while Unity's
            // GetComponentInParent, by default, skips components on inactive objects.
            for (var t = _transform; t != null; t = t.parent)
            {
                var found = t.gameObject.GetComponent<T>();
                if (found != null)
                {
                    return found;
                }
            }

            return default;
        }

        /// <summary>
        /// Calls the method of that name on every awakened MonoBehaviour of this active object.
        /// </summary>
        public void SendMessage(string methodName, object value, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            if (!activeInHierarchy)
            {
                return;
            }

            bool received = false;
            foreach (var behaviour in ComponentList.OfType<MonoBehaviour>().ToList())
            {
                if (behaviour.IsDestroyed || !behaviour.Awoken)
                {
                    continue;
                }

                var method = Lifecycle.FindMethod(behaviour.GetType(), methodName, value == null ? null : value.GetType());
                if (method != null)
                {
                    received = true;
                    Lifecycle.Invoke(behaviour, method, method.GetParameters().Length == 0 ? null : new[] { value });
                }
            }

            if (!received && options == SendMessageOptions.RequireReceiver)
            {
                Debug.LogError("SendMessage " + methodName + " has no receiver on " + name);
            }
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            // A tag that is not defined gives null in this stub, unlike Unity, which throws.
            return EngineLoop.LiveGameObjects().FirstOrDefault(go => go.tag == tag);
        }

        internal override void DestroyNow()
        {
            if (IsDestroyed)
            {
                return;
            }

            if (IsLive)
            {
                Lifecycle.Deactivate(this);
            }

            Lifecycle.DestroyHierarchy(this);
            if (_transform.parent != null)
            {
                _transform.SetParent(null, false);
            }

            scene.Data.Roots.Remove(this);
            MarkDestroyed(this);
        }

        private static void MarkDestroyed(GameObject go)
        {
            foreach (var child in go._transform.Children.ToList())
            {
                MarkDestroyed(child.gameObject);
            }

            foreach (var component in go.ComponentList.ToList())
            {
                component.MarkDestroyed();
            }

            go.MarkDestroyedSelf();
        }

        private void MarkDestroyedSelf()
        {
            base.DestroyNow();
        }
    }
}
