// Stand-in for Unity's UnityEngine.GL, written for this game; not Unity's code.
namespace UnityEngine
{
    /// <summary>Only Clear: it fills the active render texture's pixels (there is no depth buffer to clear).</summary>
    public static class GL
    {
        public static void Clear(bool clearDepth, bool clearColor, Color backgroundColor)
        {
            if (clearColor && RenderTexture.active != null)
            {
                RenderTexture.active.Fill(backgroundColor);
            }
        }
    }
}
