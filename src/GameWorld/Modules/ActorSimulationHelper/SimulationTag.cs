/*
 * Marks a scene object for a simulation copy; every awake tag registers itself in a static list.
 * CreateCopyGameObject builds one bare object holding duplicates of the listed components.
 * SyncCopyGameObject later pushes the current state of the sync components from the original onto
 * that copy. The copy must be created first, since that step also builds the type maps that
 * syncing reads.
 */
using System;
using System.Collections.Generic;
using GalriTec.Common.Utility;
using UnityEngine;

namespace GalriTec.GameWorld.Modules.ActorSimulationHelper
{
    [DisallowMultipleComponent]
    public class SimulationTag : MonoBehaviour
    {
        /// <summary>
        /// Added to in Awake and removed from in OnDestroy, so it lists only tags whose objects
        /// have woken and not been destroyed.
        /// </summary>
        public static List<SimulationTag> SimulationTags = new List<SimulationTag>();
        
        [SerializeField]
        [Header("模拟场景的组件")]
        private List<Component> _componentsToCopy = new List<Component>();

        [SerializeField]
        [Header("模拟时需要同步的组件")]
        private List<Component> _componentsToSync = new List<Component>();

        private GameObject _copy;

        private Dictionary<Type, Component> _typeToOriginComponents;
        private Dictionary<Type, Component> _typeToCopyComponents;

        public GameObject CreateCopyGameObject()
        {
            // Built once and reused; later calls return the existing copy without rebuilding the
            // maps.
            if (_copy != null)
            {
                return _copy;
            }

            _copy = new GameObject(gameObject.name + "(Simulation)");
            // 拷贝Copy中的组件
            foreach (var component in _componentsToCopy)
            {
                _copy.AddComponentCopy(component);
            }
            // 初始化 Sync映射
            _typeToOriginComponents = new Dictionary<Type, Component>();
            _typeToCopyComponents = new Dictionary<Type, Component>();
            foreach (var component in _componentsToSync)
            {
                // Components are keyed by concrete type, so two sync entries of one type make
                // Dictionary.Add throw. The copy side comes from GetComponent and is null when
                // that type was not among the copied components.
                Type key = component.GetType();
                _typeToOriginComponents.Add(key, component);
                var comp = _copy.GetComponent(key);
                _typeToCopyComponents.Add(key, comp);
            }

            return _copy;
        }

        public void SyncCopyGameObject()
        {
            if (_copy == null)
            {
                Debug.LogWarning("没有GameObject, 无法同步");
                return;
            }

            if (_componentsToSync.Count == 0)
            {
                return;
            }
            foreach (var e in _componentsToSync)
            {
                var key = e.GetType();
                _typeToOriginComponents.TryGetValue(key, out var origin);
                _typeToCopyComponents.TryGetValue(key, out var copy);
                // A missing side, such as a sync type that was never copied, is logged and skipped
                // without stopping the remaining components.
                if (origin != null && copy != null)
                {
                    origin.CopyComponentTo(copy);
                }
                else
                {
                    Debug.LogError("同步 Components 错误!");
                }
            }
        }

        private void Awake()
        {
            SimulationTags.Add(this);
        }

        private void OnDestroy()
        {
            SimulationTags.Remove(this);
        }
    }
}
