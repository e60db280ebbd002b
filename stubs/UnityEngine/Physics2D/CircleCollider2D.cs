// Stand-in for Unity's UnityEngine.CircleCollider2D, written for this game; not Unity's code.
using System;

namespace UnityEngine
{
    public class CircleCollider2D : Collider2D
    {
        private float _radius = 0.5f;

        public float radius
        {
            get => _radius;
            set => _radius = value;
        }

        /// <summary>
        /// A circle stays round: its radius is scaled by the larger lossy scale axis.
        /// </summary>
        internal override Shape2D WorldShape()
        {
            LocalFrame(out var center, out _, out _);
            var scale = transform.lossyScale;
            return Shape2D.Circle(center, _radius * Math.Max(Math.Abs(scale.x), Math.Abs(scale.y)));
        }
    }
}
