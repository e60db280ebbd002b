// Stand-in for Unity's UnityEngine.Object, written for this game; not Unity's code.
using System;

namespace UnityEngine
{
    /// <summary>
    /// Base of every engine object. A destroyed object compares equal to null, as in Unity.
    /// </summary>
    public class Object
    {
        private static int _nextInstanceId;
        private readonly int _instanceId = ++_nextInstanceId;
        private string _name = "";

        internal bool IsDestroyed { get; private set; }

        public string name
        {
            get => GetName();
            set => SetName(value);
        }

        internal virtual string GetName()
        {
            return _name;
        }

        internal virtual void SetName(string value)
        {
            _name = value;
        }

        public int GetInstanceID()
        {
            return _instanceId;
        }

        /// <summary>
        /// Stand-in hook: called once when this object is destroyed.
        /// </summary>
        protected virtual void OnDestroyed()
        {
        }

        /// <summary>
        /// Marks the object destroyed; GameObject and Component extend it to run the lifecycle.
        /// </summary>
        internal virtual void DestroyNow()
        {
            if (IsDestroyed)
            {
                return;
            }

            IsDestroyed = true;
            OnDestroyed();
        }

        public static void Destroy(Object obj, float t = 0f)
        {
            if (obj == null)
            {
                return;
            }

            EngineLoop.ScheduleDestroy(obj, t);
        }

        public static void DestroyImmediate(Object obj)
        {
            if (obj == null)
            {
                return;
            }

            obj.DestroyNow();
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return Cloner.Clone(original, null, false, null, null);
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            return Cloner.Clone(original, parent, false, null, null);
        }

        /// <summary>
        /// Only components are gathered here, so asking for GameObject or ScriptableObject gives an
        /// empty array, whereas Unity's FindObjectsOfType also returns loaded objects of those
        /// types.
        /// </summary>
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            var found = new System.Collections.Generic.List<T>();
            foreach (var go in EngineLoop.LiveGameObjects())
            {
                foreach (var component in go.ComponentList)
                {
                    if (component is T match && !match.IsDestroyed)
                    {
                        found.Add(match);
                    }
                }
            }

            return found.ToArray();
        }

        public override string ToString()
        {
            return name + " (" + GetType().FullName + ")";
        }

        public override bool Equals(object other)
        {
            if (other != null && !(other is Object))
            {
                return false;
            }

            return this == (Object)other;
        }

        public override int GetHashCode()
        {
            return _instanceId;
        }

        private static bool IsNull(Object o)
        {
            return ReferenceEquals(o, null) || o.IsDestroyed;
        }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = IsNull(a);
            bool bNull = IsNull(b);
            if (aNull || bNull)
            {
                return aNull && bNull;
            }

            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static implicit operator bool(Object o)
        {
            return !IsNull(o);
        }
    }
}
