// Stand-in for Unity's UnityEngine.GUILayout, written for this game; not Unity's code.
namespace UnityEngine
{
    /// <summary>Immediate-mode GUI called from OnGUI; there is no screen, so it draws nothing.</summary>
    public static class GUILayout
    {
        public static void Label(string text)
        {
        }
    }
}
