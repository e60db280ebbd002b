// Stand-in for Unity's UnityEngine.HingeJoint2D, written for this game; not Unity's code.
namespace UnityEngine
{
    /// <summary>
    /// Holds its settings only (see Joint2D).
    /// </summary>
    public class HingeJoint2D : AnchoredJoint2D
    {
    }
}
