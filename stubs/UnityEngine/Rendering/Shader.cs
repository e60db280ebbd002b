// Stand-in for Unity's UnityEngine.Shader, written for this game; not Unity's code.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>A named shader. Find gives the same Shader for the same name, making it on first use.</summary>
    public class Shader : Object
    {
        private static readonly Dictionary<string, Shader> _shaders = new Dictionary<string, Shader>();

        private Shader(string shaderName)
        {
            name = shaderName;
        }

        public static Shader Find(string name)
        {
            if (!_shaders.TryGetValue(name, out var shader) || shader == null)
            {
                shader = new Shader(name);
                _shaders[name] = shader;
            }
            return shader;
        }
    }
}
