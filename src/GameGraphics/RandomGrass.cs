using Sirenix.OdinInspector;
using UnityEngine;

namespace GalriTec.GameGraphics
{
    /// <summary>
    /// Fields for random grass. The Awake method, also bound to the button, does nothing, so no
    /// sprites get assigned.
    /// </summary>
    [ExecuteInEditMode]
    public class RandomGrass : MonoBehaviour
    {
        public Sprite[] GrassSprites;
        public Sprite[] GrassBackSprites;

        public float ShowBackRate = 0.3f;
        public float FrontGroundRate = 0.3f;

        public string BackgroundLayerName = "Background";
        public string FrontGroundLayerName = "Ground";

        public SpriteRenderer GrassFrontSpriteRenderer;
        public SpriteRenderer GrassBackSpriteRenderer;

        [Button("重新随机生成草")]
        void Awake()
        {
        }
    }
}
