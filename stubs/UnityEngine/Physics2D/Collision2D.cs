// Stand-in for Unity's UnityEngine.Collision2D, written for this game; not Unity's code.
namespace UnityEngine
{
    /// <summary>
    /// Sent with OnCollisionEnter2D: describes the other side of the contact.
    /// </summary>
    public class Collision2D
    {
        internal Collision2D(Collider2D collider, Collider2D otherCollider)
        {
            this.collider = collider;
            this.otherCollider = otherCollider;
            rigidbody = collider.attachedRigidbody;
            otherRigidbody = otherCollider.attachedRigidbody;
        }

        /// <summary>
        /// The collider that was hit.
        /// </summary>
        public Collider2D collider { get; }

        /// <summary>
        /// The receiver's own collider.
        /// </summary>
        public Collider2D otherCollider { get; }

        public Rigidbody2D rigidbody { get; }

        public Rigidbody2D otherRigidbody { get; }

        /// <summary>
        /// The hit rigidbody's object when it has one, else the hit collider's, as in Unity.
        /// </summary>
        public GameObject gameObject => rigidbody != null ? rigidbody.gameObject : collider != null ? collider.gameObject : null;
    }
}
