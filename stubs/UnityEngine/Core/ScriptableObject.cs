// Stand-in for Unity's UnityEngine.ScriptableObject, written for this game; not Unity's code.
using System;

namespace UnityEngine
{
    /// <summary>
    /// A data asset outside every scene.
    /// </summary>
    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject
        {
            return (T)CreateInstance(typeof(T));
        }

        public static ScriptableObject CreateInstance(Type type)
        {
            var asset = (ScriptableObject)Activator.CreateInstance(type);
            asset.name = "";
            return asset;
        }
    }
}
