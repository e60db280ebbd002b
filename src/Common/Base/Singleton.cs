/*
 * Keeps one lazily made instance of a plain class. The instance is built with new T(), either
 * through CreateInstance or on first Instance access when T carries AutoSingletonAttribute.
 * OnAwake runs right after construction, and OnDestroy runs before the reference is dropped.
 */
using GalriTec.Common.Attributes;
using Sirenix.OdinInspector;
using UnityEngine;

namespace GalriTec.Common.Base
{
    /// <summary>
    /// 不需要编辑场景的Singleton
    /// </summary>
    public abstract class Singleton<T> where T : Singleton<T>, new()
    {
        private static T _instance;

        public static T Instance
        {
            get
            {
                if (_instance == null)
                {
                    // Without the attribute, Instance stays null until CreateInstance is called.
                    if (typeof(T).HasAttribute<AutoSingletonAttribute>())
                    {
                        CreateInstance();
                    }
                    else
                    {
                        Debug.Log(typeof(T).Name + " Singleton instance is null.");
                    }
                }

                return _instance;
            }
        }

        public static void CreateInstance()
        {
            if (_instance == null)
            {
                // Assigned before OnAwake, so code in OnAwake that reads Instance gets this object
                // rather than starting another CreateInstance.
                _instance = new T();
                _instance.OnAwake();
            }
        }

        public static void DestroyInstance()
        {
            if (_instance != null)
            {
                _instance.OnDestroy();
                _instance = null;
            }
        }

        protected virtual void OnDestroy() { }

        protected virtual void OnAwake() { }
    }
}
