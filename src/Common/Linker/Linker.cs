using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace GalriTec.Common.Linker
{
    /// <summary>
    /// Sits on a menu and hands out its children by name, so a menu can link its elements without
    /// serialized references. Any descendant counts, inactive ones included; with two of the same
    /// name the first one found depth-first wins.
    /// </summary>
    public class Linker : MonoBehaviour
    {
        /// <summary>
        /// Children already found, by name.
        /// </summary>
        private readonly Dictionary<string, GameObject> _linked = new Dictionary<string, GameObject>();

        /// <summary>
        /// The component T on the linked child of that name, or null when there is none.
        /// </summary>
        public T GetComponent<T>(string name)
        {
            var go = GetGameObject(name);
            return go == null ? default : go.GetComponent<T>();
        }

        /// <summary>
        /// The linked child of that name, or null when there is none.
        /// </summary>
        public GameObject GetGameObject(string name)
        {
            if (_linked.TryGetValue(name, out var go) && go != null)
            {
                return go;
            }

            var found = GetComponentsInChildren<Transform>(true).FirstOrDefault(t => t != transform && t.name == name);
            if (found == null)
            {
                Debug.LogError($"Linker: no child named {name}");
                return null;
            }

            _linked[name] = found.gameObject;
            return found.gameObject;
        }
    }
}
