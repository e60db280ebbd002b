/*
 * Bobs the object around its starting local y as a sine of amplitude WaveStrength, using
 * TimeModule's clock when available and Time.time otherwise.
 */
using GalriTec.GameWorld.Modules;
using UnityEngine;

namespace GalriTec.GameGraphics
{
    public class WaveComponent : MonoBehaviour
    {
        public float WaveStrength = 0.1f;
        public float WaveSpeed = 0.1f;

        private float _baseLocalHeight;
        private float _timeBias;

        private void Awake()
        {
            // A random phase between 0 and 10 radians per instance keeps neighbouring objects from
            // moving in step.
            _timeBias = Random.value * 10;
            _baseLocalHeight = transform.localPosition.y;
        }

        private void Update()
        {
            var time = TimeModule.Instance?.Time ?? Time.time;
            var y = _baseLocalHeight + WaveStrength * Mathf.Sin(time * WaveSpeed + _timeBias);
            var pos = transform.localPosition;
            pos.y = y;
            transform.localPosition = pos;
        }
    }
}
