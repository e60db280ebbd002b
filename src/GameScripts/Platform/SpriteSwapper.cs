/*
 * Chooses the mobile or desktop sprite for the attached SpriteRenderer once in Awake, based on
 * GameApplication.IsMobilePlatform.
 */
using GalriTec.GameApplications;
using UnityEngine;

namespace GalriTec.GameScripts.Platform
{
    [RequireComponent(typeof(SpriteRenderer))]
    public class SpriteSwapper : MonoBehaviour
    {
        public Sprite MobileSprite;
        public Sprite DesktopSprite;

        private void Awake()
        {
            GetComponent<SpriteRenderer>().sprite =
                GameApplication.IsMobilePlatform ? MobileSprite : DesktopSprite;
        }
    }
}
