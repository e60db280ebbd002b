// Stand-in geometry for Unity's 2D colliders, written for this game; not Unity's code.
using System;

namespace UnityEngine
{
    /// <summary>
    /// A collider's shape in world space: a circle, or a box as a centre and two half-extent
    /// vectors (a parallelogram, so boxes under any rotation and scale keep their true shape).
    /// </summary>
    internal struct Shape2D
    {
        private const float Epsilon = 1e-7f;

        internal bool IsCircle;
        internal Vector2 Center;
        internal float Radius;
        internal Vector2 AxisA;
        internal Vector2 AxisB;

        internal static Shape2D Circle(Vector2 center, float radius)
        {
            return new Shape2D { IsCircle = true, Center = center, Radius = radius };
        }

        internal static Shape2D Box(Vector2 center, Vector2 axisA, Vector2 axisB)
        {
            return new Shape2D { Center = center, AxisA = axisA, AxisB = axisB };
        }

        private static float Cross(Vector2 a, Vector2 b)
        {
            return a.x * b.y - a.y * b.x;
        }

        /// <summary>
        /// Writes v in box coordinates: v = u * AxisA + w * AxisB (the box is |u|, |w| &lt;= 1).
        /// </summary>
        private bool ToBoxCoordinates(Vector2 v, out float u, out float w)
        {
            float det = Cross(AxisA, AxisB);
            if (Math.Abs(det) < Epsilon)
            {
                u = w = 0f;
                return false;
            }

            u = Cross(v, AxisB) / det;
            w = Cross(AxisA, v) / det;
            return true;
        }

        private Vector2[] Corners()
        {
            return new[]
            {
                Center - AxisA - AxisB, Center + AxisA - AxisB, Center + AxisA + AxisB, Center - AxisA + AxisB
            };
        }

        /// <summary>
        /// The unit normal of the box side across AxisB (sign +1 or -1 picks the side).
        /// </summary>
        private static Vector2 SideNormal(Vector2 along, Vector2 across, float sign)
        {
            var normal = new Vector2(-along.y, along.x).normalized;
            return Vector2.Dot(normal, across * sign) < 0f ? -normal : normal;
        }

        internal bool Contains(Vector2 p)
        {
            if (IsCircle)
            {
                return (p - Center).sqrMagnitude <= Radius * Radius;
            }

            return ToBoxCoordinates(p - Center, out float u, out float w) && Math.Abs(u) <= 1f && Math.Abs(w) <= 1f;
        }

        internal Vector2 ClosestPoint(Vector2 p)
        {
            if (Contains(p))
            {
                return p;
            }

            if (IsCircle)
            {
                return Center + (p - Center).normalized * Radius;
            }

            var corners = Corners();
            var best = corners[0];
            float bestDistance = float.MaxValue;
            for (int i = 0; i < 4; i++)
            {
                var a = corners[i];
                var edge = corners[(i + 1) % 4] - a;
                float s = edge.sqrMagnitude < Epsilon ? 0f : Math.Clamp(Vector2.Dot(p - a, edge) / edge.sqrMagnitude, 0f, 1f);
                var candidate = a + edge * s;
                float distance = (p - candidate).sqrMagnitude;
                if (distance < bestDistance)
                {
                    bestDistance = distance;
                    best = candidate;
                }
            }

            return best;
        }

        internal bool Overlaps(Shape2D other)
        {
            if (IsCircle && other.IsCircle)
            {
                float reach = Radius + other.Radius;
                return (Center - other.Center).sqrMagnitude <= reach * reach;
            }

            if (IsCircle)
            {
                return other.OverlapsCircle(Center, Radius);
            }

            if (other.IsCircle)
            {
                return OverlapsCircle(other.Center, other.Radius);
            }

            // Separating axes: the normals of both boxes' sides.
            foreach (var side in new[] { AxisA, AxisB, other.AxisA, other.AxisB })
            {
                var axis = new Vector2(-side.y, side.x);
                float gap = Math.Abs(Vector2.Dot(Center - other.Center, axis));
                float reach = Math.Abs(Vector2.Dot(AxisA, axis)) + Math.Abs(Vector2.Dot(AxisB, axis))
                    + Math.Abs(Vector2.Dot(other.AxisA, axis)) + Math.Abs(Vector2.Dot(other.AxisB, axis));
                if (gap > reach)
                {
                    return false;
                }
            }

            return true;
        }

        internal bool OverlapsCircle(Vector2 center, float radius)
        {
            return (ClosestPoint(center) - center).sqrMagnitude <= radius * radius;
        }

        /// <summary>
        /// A ray from origin along the unit direction, up to maxDistance. A ray starting inside
        /// hits at its origin with the normal against the ray.
        /// </summary>
        internal bool Raycast(Vector2 origin, Vector2 direction, float maxDistance, out float distance, out Vector2 normal)
        {
            distance = 0f;
            normal = -direction;
            if (Contains(origin))
            {
                return true;
            }

            if (IsCircle)
            {
                if (!RayCircle(origin, direction, Center, Radius, maxDistance, out distance))
                {
                    return false;
                }

                normal = (origin + direction * distance - Center).normalized;
                return true;
            }

            // Slab test in box coordinates; t stays the distance along the world ray.
            if (!ToBoxCoordinates(origin - Center, out float ou, out float ow) || !ToBoxCoordinates(direction, out float du, out float dw))
            {
                return false;
            }

            float near = 0f;
            float far = maxDistance;
            int enterAxis = -1;
            float enterSign = 0f;
            float[] origins = { ou, ow };
            float[] directions = { du, dw };
            for (int axis = 0; axis < 2; axis++)
            {
                float o = origins[axis];
                float d = directions[axis];
                if (Math.Abs(d) < Epsilon)
                {
                    if (Math.Abs(o) > 1f)
                    {
                        return false;
                    }

                    continue;
                }

                float t1 = (-1f - o) / d;
                float t2 = (1f - o) / d;
                float sign = -1f;
                if (t1 > t2)
                {
                    (t1, t2) = (t2, t1);
                    sign = 1f;
                }

                if (t1 > near)
                {
                    near = t1;
                    enterAxis = axis;
                    enterSign = sign;
                }

                far = Math.Min(far, t2);
                if (near > far)
                {
                    return false;
                }
            }

            if (enterAxis < 0)
            {
                return false;
            }

            distance = near;
            normal = enterAxis == 0 ? SideNormal(AxisB, AxisA, enterSign) : SideNormal(AxisA, AxisB, enterSign);
            return true;
        }

        /// <summary>
        /// A circle of radius swept from origin along the unit direction, up to maxDistance. A
        /// circle overlapping at the start hits at distance 0. point is the contact on this shape.
        /// </summary>
        internal bool CircleCast(Vector2 origin, float radius, Vector2 direction, float maxDistance,
            out float distance, out Vector2 point, out Vector2 normal)
        {
            distance = 0f;
            if (OverlapsCircle(origin, radius))
            {
                point = ClosestPoint(origin);
                var away = origin - point;
                normal = away.sqrMagnitude > Epsilon ? away.normalized : -direction;
                return true;
            }

            point = Vector2.zero;
            normal = Vector2.zero;
            if (direction.sqrMagnitude < Epsilon || maxDistance <= 0f)
            {
                return false;
            }

            float best = float.PositiveInfinity;
            if (IsCircle)
            {
                if (RayCircle(origin, direction, Center, Radius + radius, maxDistance, out float t))
                {
                    best = t;
                    point = Center + (origin + direction * t - Center).normalized * Radius;
                }
            }
            else
            {
                var corners = Corners();
                for (int i = 0; i < 4; i++)
                {
                    var a = corners[i];
                    var b = corners[(i + 1) % 4];
                    if (RayCircle(origin, direction, a, radius, maxDistance, out float t) && t < best)
                    {
                        best = t;
                        point = a;
                    }

                    var outward = SideNormal(b - a, a + b - Center * 2f, 1f);
                    if (Vector2.Dot(direction, outward) < 0f
                        && RaySegment(origin, direction, a + outward * radius, b + outward * radius, maxDistance, out t, out float s)
                        && t < best)
                    {
                        best = t;
                        point = a + (b - a) * s;
                    }
                }
            }

            if (float.IsPositiveInfinity(best))
            {
                return false;
            }

            distance = best;
            normal = (origin + direction * best - point).normalized;
            return true;
        }

        /// <summary>
        /// Where a ray from outside the circle first meets it.
        /// </summary>
        private static bool RayCircle(Vector2 origin, Vector2 direction, Vector2 center, float radius, float maxDistance, out float distance)
        {
            distance = 0f;
            var m = origin - center;
            float b = Vector2.Dot(m, direction);
            float c = m.sqrMagnitude - radius * radius;
            float discriminant = b * b - c;
            if (b > 0f || discriminant < 0f)
            {
                return false;
            }

            distance = Math.Max(0f, -b - (float)Math.Sqrt(discriminant));
            return distance <= maxDistance;
        }

        private static bool RaySegment(Vector2 origin, Vector2 direction, Vector2 a, Vector2 b, float maxDistance, out float distance, out float along)
        {
            var edge = b - a;
            float denominator = Cross(direction, edge);
            distance = along = 0f;
            if (Math.Abs(denominator) < Epsilon)
            {
                return false;
            }

            distance = Cross(a - origin, edge) / denominator;
            along = Cross(a - origin, direction) / denominator;
            return distance >= 0f && distance <= maxDistance && along >= 0f && along <= 1f;
        }
    }
}
