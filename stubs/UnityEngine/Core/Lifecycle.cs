// Stand-in for Unity's script lifecycle (Awake, OnEnable, Start, OnDisable, OnDestroy), written for this game; not Unity's code.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Calls the lifecycle methods of MonoBehaviours when their objects become live or go away.
    /// </summary>
    internal static class Lifecycle
    {
        private static readonly Dictionary<(Type, string, Type), MethodInfo> Methods = new Dictionary<(Type, string, Type), MethodInfo>();
        private static int _suspendCount;

        /// <summary>
        /// While a scene is built or a hierarchy cloned, activation waits until the whole is there.
        /// </summary>
        internal static bool Suspended => _suspendCount > 0;

        internal static void Suspend()
        {
            _suspendCount++;
        }

        internal static void Resume()
        {
            _suspendCount--;
        }

        /// <summary>
        /// The most derived method of that name (any access) taking no parameter, or one parameter of
        /// the given type.
        /// </summary>
        internal static MethodInfo FindMethod(Type type, string name, Type argumentType = null)
        {
            var key = (type, name, argumentType);
            if (Methods.TryGetValue(key, out var cached))
            {
                return cached;
            }

            MethodInfo found = null;
            for (var t = type; t != null && t != typeof(MonoBehaviour) && found == null; t = t.BaseType)
            {
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && Fits(m.GetParameters(), argumentType));
            }

            Methods[key] = found;
            return found;
        }

        private static bool Fits(ParameterInfo[] parameters, Type argumentType)
        {
            if (parameters.Length == 0)
            {
                return true;
            }

            return parameters.Length == 1 && argumentType != null && parameters[0].ParameterType.IsAssignableFrom(argumentType);
        }

        internal static void Invoke(MonoBehaviour behaviour, MethodInfo method, object[] arguments = null)
        {
            try
            {
                method.Invoke(behaviour, arguments);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
            }
        }

        internal static void Call(MonoBehaviour behaviour, string name)
        {
            var method = FindMethod(behaviour.GetType(), name);
            if (method != null)
            {
                Invoke(behaviour, method);
            }
        }

        /// <summary>
        /// Awakens and enables the components of a live object and of its live children.
        /// </summary>
        internal static void Activate(GameObject go)
        {
            if (Suspended || go.IsDestroyed || !go.IsLive)
            {
                return;
            }

            foreach (var component in go.ComponentList.ToList())
            {
                Activate(component);
            }

            foreach (var child in go.transform.Children.ToList())
            {
                Activate(child.gameObject);
            }
        }

        internal static void Activate(Component component)
        {
            if (!(component is MonoBehaviour behaviour) || behaviour.IsDestroyed || !behaviour.gameObject.IsLive)
            {
                return;
            }

            if (!behaviour.Awoken)
            {
                behaviour.Awoken = true;
                Call(behaviour, "Awake");
            }

            if (behaviour.enabled && !behaviour.EnableCalled && !behaviour.IsDestroyed && behaviour.gameObject.IsLive)
            {
                behaviour.EnableCalled = true;
                Call(behaviour, "OnEnable");
            }
        }

        /// <summary>
        /// Activates or deactivates the object when a change made it start or stop being live.
        /// </summary>
        internal static void LiveChanged(GameObject go, bool wasLive)
        {
            if (!wasLive && go.IsLive)
            {
                Activate(go);
            }
            else if (wasLive && !go.IsLive)
            {
                Deactivate(go);
            }
        }

        /// <summary>
        /// Disables the components of an object that stopped being live, and of its children; their
        /// coroutines stop.
        /// </summary>
        internal static void Deactivate(GameObject go)
        {
            foreach (var behaviour in go.ComponentList.OfType<MonoBehaviour>().ToList())
            {
                Disable(behaviour);
                EngineLoop.StopCoroutines(behaviour);
            }

            foreach (var child in go.transform.Children.ToList())
            {
                Deactivate(child.gameObject);
            }
        }

        private static void Disable(MonoBehaviour behaviour)
        {
            if (behaviour.EnableCalled)
            {
                behaviour.EnableCalled = false;
                Call(behaviour, "OnDisable");
            }
        }

        internal static void EnabledChanged(MonoBehaviour behaviour)
        {
            if (behaviour.enabled)
            {
                Activate(behaviour);
            }
            else
            {
                Disable(behaviour);
            }
        }

        /// <summary>
        /// Calls OnDestroy on the awakened components of the object and its children.
        /// </summary>
        internal static void DestroyHierarchy(GameObject go)
        {
            foreach (var child in go.transform.Children.ToList())
            {
                DestroyHierarchy(child.gameObject);
            }

            foreach (var component in go.ComponentList.ToList())
            {
                DestroyComponent(component);
            }
        }

        internal static void DestroyComponent(Component component)
        {
            if (!(component is MonoBehaviour behaviour))
            {
                return;
            }

            Disable(behaviour);
            EngineLoop.StopCoroutines(behaviour);
            if (behaviour.Awoken)
            {
                behaviour.Awoken = false;
                Call(behaviour, "OnDestroy");
            }
        }
    }
}
