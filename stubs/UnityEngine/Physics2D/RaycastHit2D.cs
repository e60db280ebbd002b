// Stand-in for Unity's UnityEngine.RaycastHit2D, written for this game; not Unity's code.
namespace UnityEngine
{
    /// <summary>
    /// One hit of a ray or circle cast; true when something was hit.
    /// </summary>
    public struct RaycastHit2D
    {
        private Collider2D _collider;

        internal RaycastHit2D(Collider2D collider, Vector2 point, Vector2 normal, Vector2 centroid, float distance, float fraction)
        {
            _collider = collider;
            this.point = point;
            this.normal = normal;
            this.centroid = centroid;
            this.distance = distance;
            this.fraction = fraction;
        }

        /// <summary>
        /// Where the cast shape was when it hit (the point itself for a ray).
        /// </summary>
        public Vector2 centroid { get; set; }

        public Vector2 point { get; set; }

        public Vector2 normal { get; set; }

        public float distance { get; set; }

        public float fraction { get; set; }

        public Rigidbody2D rigidbody => _collider != null ? _collider.attachedRigidbody : null;

        /// <summary>
        /// The rigidbody's transform when the collider has one, else the collider's, as in Unity.
        /// </summary>
        public Transform transform
        {
            get
            {
                var body = rigidbody;
                if (body != null)
                {
                    return body.transform;
                }

                return _collider != null ? _collider.transform : null;
            }
        }

        public static implicit operator bool(RaycastHit2D hit)
        {
            return hit._collider != null;
        }
    }
}
