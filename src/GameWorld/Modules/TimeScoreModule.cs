/*
 * Maps a finish time to one to three stars: three at or under GoldTime, two at or under
 * SilverTime, and one for anything slower.
 */
using UnityEngine;

namespace GalriTec.GameWorld.Modules
{
    public class TimeScoreModule : WorldModule
    {
        public float GoldTime = 10.0f;

        public float SilverMultiplier = 1.5f;

        /// <summary>
        /// Rounded down, so GoldTime 7 with multiplier 1.5 gives 10.5, floored to 10.
        /// </summary>
        public float SilverTime => Mathf.Floor(GoldTime * SilverMultiplier);

        public int GetScoreByCostTime(float costTime)
        {
            if (costTime <= GoldTime)
            {
                return 3;
            }
            else if (costTime <= SilverTime)
            {
                return 2;
            }
            else
            {
                return 1;
            }
        }
    }
}
