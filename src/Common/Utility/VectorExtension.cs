using System;
using UnityEngine;

namespace GalriTec.Common.Utility
{
    public static class VectorExtension
    {
        /// <summary>
        /// Converts a point from rectangular to polar form: x of the result is the angle in
        /// radians, counter-clockwise from +x in [0, 2π), and y is the distance from the origin.
        /// The origin gives (0, 0).
        /// </summary>
        public static Vector2 RectToPolar(this Vector2 vector)
        {
            float angle = MathF.Atan2(vector.y, vector.x);
            if (angle < 0)
            {
                angle += 2 * MathF.PI;
            }

            // Atan2 of a tiny negative y can round up to exactly 2π; that is the same angle as 0.
            if (angle >= 2 * MathF.PI)
            {
                angle = 0;
            }

            return new Vector2(angle, vector.magnitude);
        }
    }
}
