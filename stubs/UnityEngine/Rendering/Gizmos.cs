// Stand-in for Unity's UnityEngine.Gizmos, written for this game; not Unity's code.
namespace UnityEngine
{
    /// <summary>Gizmos are editor scene-view drawings; there is no scene view, so they draw nothing.</summary>
    public static class Gizmos
    {
        public static void DrawWireCube(Vector3 center, Vector3 size)
        {
        }
    }
}
