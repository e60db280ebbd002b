/*
 * Asset that applies explosion impulses to 2D rigidbodies. Explode first posts an ExplodeEvent to
 * the active world, then pushes objects on two layer masks differently. Multi-force objects get an
 * impulse at each point where one of RayCount radial lines crosses them. Single-force objects get
 * one distance-scaled impulse away from the centre. PredictExplodeOnSingleObject applies that
 * single-object push to one body without posting an event.
 */
using UnityEngine;
using GalriTec.GameApplications;


namespace GalriTec.GameScripts
{
    [CreateAssetMenu(menuName = "爆炸工具")]
    public class ExplodeTool : ScriptableObject
    {
        [SerializeField] private float SingleBoomForce = 30;
        [SerializeField] private float MultiBoomForce = 10;
        [SerializeField] private int RayCount = 100;
        [SerializeField] private LayerMask _singleExplosionForceLayer;
        [SerializeField] private LayerMask _multiExplosionForceLayer;

        public float ExplodeRange = 5;

        // explosion strength and distance factor
        [SerializeField] private float ExplodeStrength = 1f;
        public float MaxForceDistance = 0.75f;

        public void Explode(Vector2 pos)
        {
            // Needs an active world; ActiveWorld is null outside GameWorldState.
            GameApplication.ActiveWorld.EventDispatcher
                .PostEvent(new ExplodeEvent(pos, ExplodeRange));

            AddForceToMultiExplosionForceObjects(pos, ExplodeRange, ExplodeStrength);
            AddForceToSingleExplosionForceObjects(pos, ExplodeRange, ExplodeStrength);
        }

        public void PredictExplodeOnSingleObject(Vector2 pos, Rigidbody2D rb2d)
        {
            ExplodeOnSingleObject(pos, rb2d, ExplodeRange, ExplodeStrength);
        }

        private void AddForceToMultiExplosionForceObjects(Vector2 pos, float range, float strength)
        {
            // With RayCount 100 the rays are 3.6 degrees apart, starting straight up. A body
            // crossed by several rays receives one impulse per ray, so larger bodies take more
            // total force.
            float rayAngle = 2 * Mathf.PI / RayCount;
            for (int i = 0; i < RayCount; i++)
            {
                var radian = rayAngle * i;
                Vector2 direction = new Vector2(Mathf.Sin(radian), Mathf.Cos(radian));

                RaycastHit2D[] hits = Physics2D.LinecastAll(pos, pos + direction * range, _multiExplosionForceLayer);
                foreach (var hit in hits)
                {
                    hit.rigidbody.AddForceAtPosition(direction * MultiBoomForce * strength, hit.point,
                        ForceMode2D.Impulse);
                }
            }
        }

        private void AddForceToSingleExplosionForceObjects(Vector2 pos, float range, float strength)
        {
            // A circle cast with zero distance returns every collider on the layer that overlaps
            // the circle.
            RaycastHit2D[] hits =
                Physics2D.CircleCastAll(pos, range, Vector2.zero, 0, _singleExplosionForceLayer);

            foreach (var hit in hits)
            {
                ExplodeOnSingleObject(pos, hit.rigidbody, range, strength);
            }
        }

        private void ExplodeOnSingleObject(Vector2 explodePos, Rigidbody2D rb2d, float range, float strength)
        {
            Vector2 targetDir = (Vector2)rb2d.transform.position - explodePos;
            // Compares squared lengths to skip a square root; a body whose transform lies beyond
            // the range gets nothing, even if its collider overlaps the circle.
            if (Vector2.Dot(targetDir, targetDir) > range * range) return;
            // Full force up to MaxForceDistance, falling linearly to zero at range. Example: range
            // 5, MaxForceDistance 0.75 and distance 2.875 give 1 - 2.125 / 4.25 = 0.5.
            var forceDistanceFactor = Mathf.Clamp01(1 - (targetDir.magnitude - MaxForceDistance) / (range - MaxForceDistance));

            var boomForce = SingleBoomForce * forceDistanceFactor * strength;
            rb2d.AddForce(targetDir.normalized * boomForce, ForceMode2D.Impulse);
        }
    }
}
