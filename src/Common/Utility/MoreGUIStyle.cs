/*
 * Returns a new GUIStyle on each call with the given font size, bold or normal, and alignment,
 * which defaults to middle-left; all other properties keep GUIStyle's defaults.
 */
using UnityEngine;

namespace GalriTec.Common.Utility
{
    public static class MoreGUIStyle
    {
        public static GUIStyle Font(int size, bool bold = false, TextAnchor alignment = TextAnchor.MiddleLeft)
        {
            return new GUIStyle
            {
                fontSize = size,
                fontStyle = bold ? FontStyle.Bold : FontStyle.Normal,
                alignment = alignment,
            };
        }
    }
}
