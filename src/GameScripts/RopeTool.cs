/*
 * Asset that tests and fires ropes as raycasts of up to MaxRopeLength against the connectable
 * layers. CanShootRopeReachTerrain only reports whether the ray hits and where. TryShootRope casts
 * the same ray and, on a hit, instantiates the rope prefab, spans it from the start to the hit
 * point and anchors its end to a fixed point or to the hit rigidbody.
 */
using UnityEngine;


namespace GalriTec.GameScripts
{
    [CreateAssetMenu(menuName = "绳子工具")]
    public class RopeTool : ScriptableObject
    {
        public GameObject RopePrefab;
        public float MaxRopeLength = 5;
        public LayerMask RopeConnectableLayer;

        public bool CanShootRopeReachTerrain(Vector2 startPos,Vector2 direction)
        {
            return CanShootRopeReachTerrain(startPos,direction,out _);
        }

        public bool CanShootRopeReachTerrain(Vector2 startPos, Vector2 direction,out Vector2 hitPos)
        {
            direction = direction.normalized;
            var hit = Physics2D.Raycast(startPos, direction, MaxRopeLength, RopeConnectableLayer);

            if (hit)
            {
                hitPos = hit.point;
                return true;
            }

            // On a miss the out position is zero, so callers must check the return value before
            // using it.
            hitPos = Vector2.zero;
            return false;
        }

        public bool TryShootRope(Vector2 startPos, Vector2 direction, out Rope rope)
        {
            direction = direction.normalized;
            var hit = Physics2D.Raycast(startPos, direction, MaxRopeLength , RopeConnectableLayer);
            if (!hit)
            {
                Debug.Log("绳子无法接触墙面");
                rope = null;
                return false;
            }

            // 创建绳子
            var ropeGO = Instantiate(RopePrefab);
            rope = ropeGO.GetComponent<Rope>();

            rope.Init(startPos, hit.point);
            // Colliders without a rigidbody anchor the rope end at a fixed world point.
            if (hit.rigidbody == null)
            {
                rope.ConnectRopeTo(RopeConnectChoice.End, hit.point);
            }
            else
            {
                var relativeToPosVec = hit.point - (Vector2)hit.transform.position;
                // The anchor is stored relative to the hit object's transform and in its local
                // axes, so it stays on the same spot as that object moves and turns.
                var localVec = hit.transform.worldToLocalMatrix.MultiplyVector(relativeToPosVec);

                rope.ConnectRopeTo(RopeConnectChoice.End, hit.rigidbody, localVec);
            }

            return true;
        }
    }
}
