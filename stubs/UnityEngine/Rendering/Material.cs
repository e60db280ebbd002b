// Stand-in for Unity's UnityEngine.Material, written for this game; not Unity's code.
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace UnityEngine
{
    /// <summary>A shader and the float properties set on it; an unset property reads as 0.</summary>
    public class Material : Object
    {
        private readonly Dictionary<string, float> _floats = new Dictionary<string, float>();

        public Material(Shader shader)
        {
            this.shader = shader;
        }

        public Shader shader { get; set; }

        public void SetFloat(string name, float value)
        {
            _floats[name] = value;
        }

        /// <summary>Names the shader and lists the floats, so an inspector view shows them.</summary>
        public override string ToString()
        {
            var floats = _floats.Select(pair => pair.Key + "=" + pair.Value.ToString(CultureInfo.InvariantCulture));
            return name + " (" + (shader == null ? "no shader" : shader.name) + ") " + string.Join(" ", floats);
        }
    }
}
