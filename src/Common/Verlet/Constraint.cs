/*
 * Position corrections in the Verlet style, applied to points passed by ref. Each distance
 * constraint moves the two points by equal and opposite amounts along the line between them. The
 * angle constraint reuses the soft distance constraint and only ever pushes points apart.
 */
using UnityEngine;

namespace GalriTec.Common.Verlet
{
    public static class Constraint
    {
        public static void DistanceConstraint(ref Vector3 p1, ref Vector3 p2, float distance, float stiffness, float deltaTime)
        {
            var dir = p1 - p2;
            var mag = dir.magnitude;
            // Coincident points make mag zero, so the result is not finite. The soft form scales
            // the correction by stiffness and deltaTime instead of halving it.
            var newDir = (distance - mag) / mag * dir * stiffness * deltaTime;
            p1 += newDir;
            p2 -= newDir;
        }
        
        public static void HardDistanceConstraint(ref Vector3 p1, ref Vector3 p2, float distance)
        {
            var dir = p1 - p2;
            var mag = dir.magnitude;
            // Each point takes half the error, so the gap reaches the target in one call. With
            // target 2 and gap 3, each point moves by -1/6 of dir, closing the gap by 1 to give 2.
            var newDir = (distance - mag) / mag * dir * 0.5f;
            p1 += newDir;
            p2 -= newDir;
        }
        
        public static void PinConstraint(ref Vector3 p1, Vector3 pin)
        {
            p1 = pin;
        }

        public static void AngleConstraint(Vector3 p0, ref Vector3 p1, ref Vector3 p2, float angle, float stiffness, float deltaTime)
        {
            var m1 = (p1 - p0).magnitude;
            var m2 = (p2 - p0).magnitude;
            // Law of cosines: this is the p1–p2 distance when the angle at p0, in radians, equals
            // angle, with both arm lengths kept.
            var m3 = Mathf.Sqrt(m1 * m1 + m2 * m2 - 2 * m1 * m2 * Mathf.Cos(angle));
            // Corrects only when the points are closer than that distance, that is, when the angle
            // is too small.
            if ((p1 - p2).magnitude < m3)
            {
                DistanceConstraint(ref p1, ref p2, m3, stiffness, deltaTime);
            }
        }
    }
}
