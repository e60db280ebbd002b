// Stand-in for Unity's UnityEngine.Collider2D, written for this game; not Unity's code.
namespace UnityEngine
{
    /// <summary>
    /// A 2D collider: queries find it, and contacts with it are reported (there is no collision
    /// response). It holds no reference to its own object, so copying its members is safe.
    /// </summary>
    public abstract class Collider2D : Behaviour
    {
        private Vector2 _offset;
        private bool _isTrigger;

        public Vector2 offset
        {
            get => _offset;
            set => _offset = value;
        }

        public bool isTrigger
        {
            get => _isTrigger;
            set => _isTrigger = value;
        }

        /// <summary>
        /// The Rigidbody2D on this object or the nearest parent.
        /// </summary>
        public Rigidbody2D attachedRigidbody => gameObject != null ? GetComponentInParent<Rigidbody2D>() : null;

        /// <summary>
        /// The shape in world space, placed by the transform's local-to-world matrix.
        /// </summary>
        internal abstract Shape2D WorldShape();

        /// <summary>
        /// The world point of a local point, and the world vectors of the local x and y axes.
        /// </summary>
        internal void LocalFrame(out Vector2 center, out Vector2 axisX, out Vector2 axisY)
        {
            var matrix = transform.localToWorldMatrix;
            center = matrix.MultiplyPoint3x4(new Vector3(_offset.x, _offset.y, 0f));
            axisX = matrix.MultiplyVector(new Vector3(1f, 0f, 0f));
            axisY = matrix.MultiplyVector(new Vector3(0f, 1f, 0f));
        }
    }
}
