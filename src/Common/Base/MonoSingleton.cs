using GalriTec.Common.Attributes;
using UnityEngine;

namespace GalriTec.Common.Base
{
    /// <summary>
    /// 需要在场景中添加对象的类请继承MonoSingleton
    /// </summary>
    public class MonoSingleton<T> : MonoBehaviour where T : MonoSingleton<T>
    {
        /// <summary>
        /// One instance per concrete T, since each generic type argument has its own static field.
        /// </summary>
        private static T _instance;

        /// <summary>
        /// Creates the object on first access only when T carries AutoSingleton; otherwise logs and
        /// returns null.
        /// </summary>
        public static T Instance
        {
            get
            {
                if (_instance == null)
                {
                    if (typeof(T).HasAttribute<AutoSingletonAttribute>())
                    {
                        CreateInstance();
                    }
                    else
                    {
                        Debug.Log(typeof(T).Name + " MonoSingleton instance is null.");
                    }
                }

                return _instance;
            }
        }

        /// <summary>
        /// Builds a new GameObject named after T, whose Awake registers it; does nothing if an
        /// instance already exists.
        /// </summary>
        public static void CreateInstance()
        {
            if (_instance == null)
            {
                new GameObject(typeof(T).Name).AddComponent<T>();
            }
        }

        /// <summary>
        /// Runs OnDestroy here, and Unity may call it again when the object is destroyed.
        /// </summary>
        public static void DestroyInstance()
        {
            if (_instance != null)
            {
                _instance.OnDestroy();
                Destroy(_instance.gameObject);
                _instance = null;
            }
        }

        /// <summary>
        /// The first instance to awaken, built or placed in a scene, becomes the instance and runs
        /// OnAwake.
        /// </summary>
        protected virtual void Awake()
        {
            if (_instance == null)
            {
                _instance = (T)this;
                OnAwake();
            }
        }

        protected virtual void OnDestroy() { }

        protected virtual void OnAwake() { }
    }
}
