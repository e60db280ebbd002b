using Sirenix.OdinInspector;
using UnityEngine;

namespace GalriTec.GameGraphics
{
    /// <summary>
    /// Picks a random grass sprite on Awake (also bound to the button): a front sprite, a back
    /// sprite shown at ShowBackRate, and the front layer set to FrontGroundLayerName at
    /// FrontGroundRate, otherwise BackgroundLayerName.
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
            GrassFrontSpriteRenderer.sprite = GrassSprites[Random.Range(0, GrassSprites.Length)];

            bool showBack = Random.value < ShowBackRate;
            GrassBackSpriteRenderer.gameObject.SetActive(showBack);
            if (showBack)
            {
                GrassBackSpriteRenderer.sprite = GrassBackSprites[Random.Range(0, GrassBackSprites.Length)];
            }

            GrassFrontSpriteRenderer.sortingLayerName =
                Random.value < FrontGroundRate ? FrontGroundLayerName : BackgroundLayerName;
        }
    }
}
