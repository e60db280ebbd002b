// Stand-in for Unity's UnityEngine.Joint2D and AnchoredJoint2D, written for this game; not Unity's code.
namespace UnityEngine
{
    /// <summary>
    /// Joints hold their settings only; the stand-in physics does not solve them.
    /// </summary>
    public class Joint2D : Behaviour
    {
        public Rigidbody2D connectedBody { get; set; }
    }

    public class AnchoredJoint2D : Joint2D
    {
        public Vector2 connectedAnchor { get; set; }

        public bool autoConfigureConnectedAnchor { get; set; } = true;
    }
}
