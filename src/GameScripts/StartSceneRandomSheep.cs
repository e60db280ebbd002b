/*
 * Keeps a sheep body crossing the start screen. While it is near the camera nothing happens. Once
 * it drifts far enough out, after a short pause it is placed on a circle around the camera and
 * launched toward the camera centre at InitVelocity.
 */
using System.Collections;
using UnityEngine;

namespace GalriTec.GameScripts
{
    public class StartSceneRandomSheep : MonoBehaviour
    {
        public float InitVelocity = 10f;
        public Rigidbody2D SheepRigidbody;

        private void Start()
        {
            if (SheepRigidbody == null)
            {
                return;
            }
            StartCoroutine(RandomMove());
        }

        private IEnumerator RandomMove()
        {
            var cam = Camera.main;
            // The larger half extent times about √2 is at least the view's half diagonal, so a
            // repositioned sheep starts outside the view.
            var camSize = Mathf.Max(cam.orthographicSize, cam.orthographicSize * cam.aspect) * 1.414f;
            while (true)
            {
                if (Vector2.Distance(SheepRigidbody.position, cam.transform.position) < camSize)
                {
                    yield return null;
                    continue;
                }
                yield return new WaitForSeconds(0.3f);
                var pos = (Vector2)cam.transform.position + Random.insideUnitCircle.normalized * camSize;
                var velocity = ((Vector2)cam.transform.position - pos).normalized * InitVelocity;
                SheepRigidbody.position = pos;
                SheepRigidbody.velocity = velocity;
                // Gives the launched sheep time to move inward before the distance check runs
                // again.
                yield return new WaitForSeconds(1f);
            }
        }
    }
}
