// Stand-in for Unity's UnityEngine.LayerMask, written for this game; not Unity's code.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// A bit mask of layers. The layer names stand in for the project's layer settings: Unity's
    /// built-in layers are there from the start, and each name not seen before gets the next free
    /// layer number.
    /// </summary>
    public struct LayerMask
    {
        private static readonly string[] LayerNames = new string[32];

        private int _mask;

        static LayerMask()
        {
            LayerNames[0] = "Default";
            LayerNames[1] = "TransparentFX";
            LayerNames[2] = "Ignore Raycast";
            LayerNames[4] = "Water";
            LayerNames[5] = "UI";
        }

        public static implicit operator int(LayerMask mask)
        {
            return mask._mask;
        }

        public static implicit operator LayerMask(int intVal)
        {
            LayerMask mask;
            mask._mask = intVal;
            return mask;
        }

        public static int GetMask(params string[] layerNames)
        {
            int mask = 0;
            foreach (var layerName in layerNames ?? new string[0])
            {
                int layer = NameToLayer(layerName);
                if (layer >= 0)
                {
                    mask |= 1 << layer;
                }
            }

            return mask;
        }

        /// <summary>
        /// The layer of that name; a name not seen before gets the next free layer (-1 when the
        /// name is empty or all 32 layers are taken).
        /// </summary>
        public static int NameToLayer(string layerName)
        {
            if (string.IsNullOrEmpty(layerName))
            {
                return -1;
            }

            int free = -1;
            for (int i = 0; i < LayerNames.Length; i++)
            {
                if (LayerNames[i] == layerName)
                {
                    return i;
                }

                if (free < 0 && LayerNames[i] == null)
                {
                    free = i;
                }
            }

            if (free >= 0)
            {
                LayerNames[free] = layerName;
            }

            return free;
        }

        public override string ToString()
        {
            return _mask.ToString();
        }
    }
}
