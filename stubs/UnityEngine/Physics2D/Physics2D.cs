// Stand-in for Unity's UnityEngine.Physics2D, written for this game; not Unity's code.
namespace UnityEngine
{
    /// <summary>
    /// The default 2D physics world: every loaded scene without its own physics. Nothing moves
    /// unless Simulate is called. Queries hit triggers too, and a cast starting inside a collider
    /// hits it at its origin.
    /// </summary>
    public static class Physics2D
    {
        public const int IgnoreRaycastLayer = 1 << 2;
        public const int DefaultRaycastLayers = ~IgnoreRaycastLayer;

        public static Vector2 gravity { get; set; } = new Vector2(0f, -9.81f);

        public static bool Simulate(float step)
        {
            return PhysicsWorld2D.Default.Simulate(step);
        }

        /// <summary>
        /// The nearest hit along the ray, or a hit that converts to false.
        /// </summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity,
            int layerMask = DefaultRaycastLayers)
        {
            var hits = PhysicsWorld2D.Default.RaycastAll(origin, direction, distance, layerMask);
            return hits.Count > 0 ? hits[0] : default;
        }

        /// <summary>
        /// Every collider crossed by the line from start to end, nearest first.
        /// </summary>
        public static RaycastHit2D[] LinecastAll(Vector2 start, Vector2 end, int layerMask = DefaultRaycastLayers)
        {
            var line = end - start;
            var hits = PhysicsWorld2D.Default.RaycastAll(start, line, line.magnitude, layerMask);
            return hits.ToArray();
        }

        /// <summary>
        /// Every collider met by the circle swept along direction, nearest first; distance 0 gives
        /// every collider the circle overlaps.
        /// </summary>
        public static RaycastHit2D[] CircleCastAll(Vector2 origin, float radius, Vector2 direction,
            float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            return PhysicsWorld2D.Default.CircleCastAll(origin, radius, direction, distance, layerMask).ToArray();
        }
    }
}
