using UnityEngine;

namespace GalriTec.Common.Verlet
{
    /// <summary>
    /// Keeps two points, given by index, at a distance, pulled with the given stiffness.
    /// </summary>
    public struct DistanceConstraint
    {
        public int P1;
        public int P2;
        public float Distance;
        public float Stiffness;
    }

    /// <summary>
    /// Pins the point with index P to a position local to its owner.
    /// </summary>
    public struct PinConstraint
    {
        public int P;
        public Vector2 Pin;
    }
}
