// Stand-in for Unity's UnityEngine.ForceMode2D, written for this game; not Unity's code.
namespace UnityEngine
{
    public enum ForceMode2D
    {
        Force = 0,
        Impulse = 1
    }
}
