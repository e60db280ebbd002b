// Stand-in for Unity's UnityEngine.RigidbodyType2D, written for this game; not Unity's code.
namespace UnityEngine
{
    public enum RigidbodyType2D
    {
        Dynamic = 0,
        Static = 2
    }
}
