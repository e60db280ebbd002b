// Stand-in for Unity's UnityEngine.Rigidbody2D, written for this game; not Unity's code.
using System;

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
        private float _angularVelocity;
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

        /// <summary>
        /// Degrees per second about the z axis.
        /// </summary>
        public float angularVelocity
        {
            get => _angularVelocity;
            set => _angularVelocity = _bodyType == RigidbodyType2D.Static ? 0f : value;
        }

        public float mass
        {
            get => _mass;
            set => _mass = Math.Max(value, 0.0001f);
        }

        public float gravityScale
        {
            get => _gravityScale;
            set => _gravityScale = value;
        }

        public RigidbodyType2D bodyType
        {
            get => _bodyType;
            set
            {
                _bodyType = value;
                if (value == RigidbodyType2D.Static)
                {
                    _velocity = Vector2.zero;
                    _angularVelocity = 0f;
                }

                _force = Vector2.zero;
            }
        }

        /// <summary>
        /// True for a kinematic body; false makes a kinematic body dynamic and leaves a static one.
        /// </summary>
        public bool isKinematic
        {
            get => _bodyType == RigidbodyType2D.Kinematic;
            set
            {
                if (value)
                {
                    bodyType = RigidbodyType2D.Kinematic;
                }
                else if (_bodyType == RigidbodyType2D.Kinematic)
                {
                    bodyType = RigidbodyType2D.Dynamic;
                }
            }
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

            if (_angularVelocity != 0f)
            {
                transform.Rotate(0f, 0f, _angularVelocity * deltaTime);
            }
        }
    }
}
