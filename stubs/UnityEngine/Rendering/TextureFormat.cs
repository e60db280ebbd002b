// Stand-in for Unity's UnityEngine.TextureFormat, written for this game; not Unity's code.
namespace UnityEngine
{
    /// <summary>The pixel formats the game names (values as Unity's). Pixels are kept as Colors whatever the format.</summary>
    public enum TextureFormat
    {
        RGBA32 = 4,
        ARGB32 = 5,
    }
}
