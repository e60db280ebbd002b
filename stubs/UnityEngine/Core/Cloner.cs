// Stand-in for Unity's Object.Instantiate, written for this game; not Unity's code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>
    /// Clones a hierarchy as Unity's serializer does: serialized fields are copied, lists and arrays
    /// copied, and references inside the clone point at the clone's own objects.
    /// </summary>
    internal static class Cloner
    {
        internal static T Clone<T>(T original, Transform parent, bool worldPositionStays, Vector3? position, Quaternion? rotation) where T : Object
        {
            if (original == null)
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }

            if (!(original is GameObject) && !(original is Component))
            {
                var copy = (Object)Activator.CreateInstance(original.GetType());
                CopyFields(original, copy, new Dictionary<Object, Object>());
                copy.name = original.name + "(Clone)";
                return (T)copy;
            }

            var sourceRoot = original as GameObject ?? ((Component)(Object)original).gameObject;
            var map = new Dictionary<Object, Object>();
            GameObject cloneRoot;
            Lifecycle.Suspend();
            SceneManager.PushCreationTarget(parent != null ? parent.gameObject.scene : SceneManager.GetActiveScene());
            try
            {
                cloneRoot = CloneObjects(sourceRoot, map);
                foreach (var pair in map)
                {
                    if (pair.Key is Component component)
                    {
                        CopyFields(component, pair.Value, map);
                    }
                }

                cloneRoot.name = sourceRoot.name + "(Clone)";
                if (parent != null)
                {
                    cloneRoot.transform.SetParent(parent, worldPositionStays);
                }

                if (position.HasValue)
                {
                    cloneRoot.transform.position = position.Value;
                    cloneRoot.transform.rotation = rotation.Value;
                }
            }
            finally
            {
                SceneManager.PopCreationTarget();
                Lifecycle.Resume();
            }

            Lifecycle.Activate(cloneRoot);
            return (T)map[original];
        }

        private static GameObject CloneObjects(GameObject source, Dictionary<Object, Object> map)
        {
            var clone = new GameObject(source.name, source.transform.GetType());
            clone.tag = source.tag;
            clone.layer = source.layer;
            clone.SetActive(source.activeSelf);
            clone.transform.CopyLocalValues(source.transform);
            map[source] = clone;
            map[source.transform] = clone.transform;
            foreach (var component in source.ComponentList)
            {
                if (!(component is Transform) && !component.IsDestroyed)
                {
                    map[component] = clone.AddComponentRaw(component.GetType());
                }
            }

            foreach (var child in source.transform.Children)
            {
                var childClone = CloneObjects(child.gameObject, map);
                childClone.transform.SetParent(clone.transform, false);
            }

            return clone;
        }

        /// <summary>
        /// The game's own types keep their serialized fields (public or [SerializeField], not
        /// readonly or [NonSerialized]); the stand-ins' own engine types keep all their fields. The
        /// core's base fields are never copied.
        /// </summary>
        private static void CopyFields(object source, object target, Dictionary<Object, Object> map)
        {
            var engineAssembly = typeof(Object).Assembly;
            for (var type = source.GetType(); type != null && !IsCoreType(type); type = type.BaseType)
            {
                bool engineType = type.Assembly == engineAssembly;
                foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (field.IsInitOnly || field.IsDefined(typeof(NonSerializedAttribute)))
                    {
                        continue;
                    }

                    if (!engineType && !field.IsPublic && field.GetCustomAttribute<SerializeField>() == null)
                    {
                        continue;
                    }

                    if (TryCopyValue(field.GetValue(source), field.FieldType, map, out var value))
                    {
                        field.SetValue(target, value);
                    }
                }
            }
        }

        private static bool IsCoreType(Type type)
        {
            return type == typeof(Object) || type == typeof(Component) || type == typeof(Behaviour)
                || type == typeof(MonoBehaviour) || type == typeof(Transform) || type == typeof(ScriptableObject);
        }

        /// <summary>
        /// Values, strings and object references are copied (references into the clone remapped);
        /// lists and arrays are copied element by element; other class instances are not serialized,
        /// so the clone keeps its own.
        /// </summary>
        private static bool TryCopyValue(object value, Type declaredType, Dictionary<Object, Object> map, out object copy)
        {
            copy = value;
            switch (value)
            {
                case null:
                    return !declaredType.IsValueType;
                case string _:
                    return true;
                case Object obj:
                    copy = map.TryGetValue(obj, out var mapped) ? mapped : obj;
                    return true;
                case Array array:
                    var newArray = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                    for (int i = 0; i < array.Length; i++)
                    {
                        if (TryCopyValue(array.GetValue(i), newArray.GetType().GetElementType(), map, out var element))
                        {
                            newArray.SetValue(element, i);
                        }
                    }

                    copy = newArray;
                    return true;
                case IList list when value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(List<>):
                    var elementType = value.GetType().GetGenericArguments()[0];
                    var newList = (IList)Activator.CreateInstance(value.GetType());
                    foreach (var item in list)
                    {
                        newList.Add(TryCopyValue(item, elementType, map, out var element) ? element : null);
                    }

                    copy = newList;
                    return true;
            }

            // Plain class instances other than lists and arrays are left as the clone's own in
            // this stub, unlike Unity, which copies the fields of [Serializable] classes into the
            // clone.
            return value.GetType().IsValueType;
        }
    }
}
