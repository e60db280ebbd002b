/*
 * Spins the object about its z axis at RotateSpeed degrees per second, scaled by TimeModule's
 * TimeSpeed when that module exists, otherwise by Time.timeScale.
 */
using GalriTec.GameWorld.Modules;
using UnityEngine;


namespace GalriTec.GameGraphics
{
    public class CircleTrap : MonoBehaviour
    {
        [SerializeField] public float RotateSpeed = 10;

        private void Update()
        {
            var rate = TimeModule.Instance?.TimeSpeed ?? Time.timeScale;

            var z = Time.deltaTime * rate;
            transform.Rotate(0, 0, z * RotateSpeed);
        }
    }
}
