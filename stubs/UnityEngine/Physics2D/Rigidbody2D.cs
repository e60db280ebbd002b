// Stand-in for Unity's UnityEngine.Rigidbody2D, written for this game; not Unity's code.
namespace UnityEngine
{
    /// <summary>
    /// A 2D body moved only by Physics2D.Simulate / PhysicsScene2D.Simulate: a dynamic body by
    /// gravity, forces and its velocity, a kinematic body by its velocity alone, a static body not
    /// at all. Forces act on the linear motion only (no torque). It holds no reference to its own
    /// object, so copying its members onto another body is safe: position moves that body's own
    /// transform.
    /// </summary>
    public class Rigidbody2D : Component
    {
        private Vector2 _velocity;
        private float _mass = 1f;
        private float _gravityScale = 1f;
        private RigidbodyType2D _bodyType = RigidbodyType2D.Dynamic;
        private Vector2 _force;

        /// <summary>
        /// The world position of the body's transform.
        /// </summary>
        public Vector2 position
        {
            get => transform.position;
            set => transform.position = new Vector3(value.x, value.y, transform.position.z);
        }

        public Vector2 velocity
        {
            get => _velocity;
            set => _velocity = _bodyType == RigidbodyType2D.Static ? Vector2.zero : value;
        }

        public float gravityScale
        {
            get => _gravityScale;
            set => _gravityScale = value;
        }

        /// <summary>
        /// Force acts over the next simulation step; Impulse changes the velocity at once by
        /// force / mass. Only dynamic bodies respond.
        /// </summary>
        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
        {
            if (_bodyType != RigidbodyType2D.Dynamic)
            {
                return;
            }

            if (mode == ForceMode2D.Impulse)
            {
                _velocity += force / _mass;
            }
            else
            {
                _force += force;
            }
        }

        /// <summary>
        /// As AddForce; the point does not matter, since the stand-in has no torque.
        /// </summary>
        public void AddForceAtPosition(Vector2 force, Vector2 position, ForceMode2D mode = ForceMode2D.Force)
        {
            AddForce(force, mode);
        }

        /// <summary>
        /// One step of semi-implicit Euler: velocity first, then position and rotation.
        /// </summary>
        internal void Step(float deltaTime, Vector2 gravity)
        {
            if (_bodyType == RigidbodyType2D.Static)
            {
                return;
            }

            if (_bodyType == RigidbodyType2D.Dynamic)
            {
                _velocity += (gravity * _gravityScale + _force / _mass) * deltaTime;
            }

            _force = Vector2.zero;
            if (_velocity.x != 0f || _velocity.y != 0f)
            {
                position += _velocity * deltaTime;
            }
        }
    }
}
