/*
 * Snaps an object onto ground found by 2D raycasts against the named layer, in edit mode as well
 * as play mode. With rotation disabled it casts once along its local down axis and sits SelfHeight
 * back from the hit. With rotation enabled it sweeps up to 20 rays in a circle, aligns its up axis
 * to the first hit's normal and sits SelfHeight along it. Nothing moves if no ray hits within
 * DetectDistance.
 */
using UnityEngine;
using GalriTec.GameApplications;

namespace GalriTec.GameGraphics
{
    [ExecuteInEditMode]
    public class GroundObjectSetter : MonoBehaviour
    {
        public string GroundLayerMaskName = "Ground";

        public float DetectDistance = 2;
        public float SelfHeight = 0.5f;

        public bool EnableRotation = true;

        // Update is called once per frame
        void Update()
        {
            if (!EnableRotation)
            {
                // Local down; DetectDirection turns it into world space by the object's rotation.
                DetectDirection(Vector2.down);
            }
            else
            {
                DetectAround();
            }
        }

        /// <summary>
        /// Returns true and repositions the object only when the ray hits.
        /// </summary>
        private bool DetectDirection(Vector2 detectDirection)
        {
            detectDirection = detectDirection.normalized;
            // Rotating the direction into world space makes the ray follow the object's current
            // rotation.
            detectDirection = transform.TransformDirection(detectDirection);

            var hit = Physics2D.Raycast(transform.position, detectDirection, DetectDistance,
                LayerMask.GetMask(GroundLayerMaskName));
            if (hit)
            {
                if (EnableRotation)
                {
                    // Setting up first also decides the direction of the SelfHeight offset on the
                    // next line.
                    transform.up = hit.normal;
                    transform.position = hit.point + (Vector2)transform.up * SelfHeight;
                }
                else
                {
                    transform.position = hit.point + -detectDirection * SelfHeight;
                }

                return true;
            }

            return false;
        }

        private bool DetectAround()
        {
            const int rayCount = 20;

            var detectAngle = Mathf.PI;

            var rayAngle = 2 * Mathf.PI / rayCount;

            for (int i = 0; i < rayCount; i++)
            {
                // Sin for x and cos for y make angle pi point to local down (0, -1), so the sweep
                // starts downward and turns 18 degrees per ray.
                Vector2 direction = new Vector2(Mathf.Sin(detectAngle), Mathf.Cos(detectAngle));
                if (DetectDirection(direction))
                {
                    return true;
                }

                detectAngle += rayAngle;
            }

            return false;
        }
    }
}
