// Stand-in for Unity's UnityEngine.SpringJoint2D, written for this game; not Unity's code.
namespace UnityEngine
{
    /// <summary>
    /// Holds its settings only (see Joint2D).
    /// </summary>
    public class SpringJoint2D : AnchoredJoint2D
    {
        public bool autoConfigureDistance { get; set; } = true;

        public float distance { get; set; } = 1f;

        public float frequency { get; set; } = 1f;

        public float dampingRatio { get; set; }
    }
}
