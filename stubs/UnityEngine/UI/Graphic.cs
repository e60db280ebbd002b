// Stand-in for Unity's UnityEngine.UI.Graphic, Image and Text, written for this game; not Unity's code.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    /// <summary>
    /// A UI element with a colour and a material; it draws nothing.
    /// </summary>
    [RequireComponent(typeof(RectTransform))]
    public class Graphic : UIBehaviour
    {
        private static Material _defaultMaterial;

        [SerializeField] private Color _color = Color.white;
        [SerializeField] private Material _material;

        public Color color
        {
            get => _color;
            set => _color = value;
        }

        /// <summary>
        /// The material set, or the shared default UI material when none is.
        /// </summary>
        public Material material
        {
            get => _material != null ? _material : defaultGraphicMaterial;
            set => _material = value;
        }

        public static Material defaultGraphicMaterial
        {
            get
            {
                if (_defaultMaterial == null)
                {
                    _defaultMaterial = new Material(Shader.Find("UI/Default"));
                    _defaultMaterial.name = "Default UI Material";
                }

                return _defaultMaterial;
            }
        }

        public RectTransform rectTransform => transform as RectTransform;
    }

    /// <summary>
    /// A Graphic showing a sprite.
    /// </summary>
    public class Image : Graphic
    {
        [SerializeField] private Sprite _sprite;

        public Sprite sprite
        {
            get => _sprite;
            set => _sprite = value;
        }
    }

    /// <summary>
    /// A Graphic showing a string.
    /// </summary>
    public class Text : Graphic
    {
        [SerializeField] private string _text = "";

        public virtual string text
        {
            get => _text;
            set => _text = value;
        }
    }
}
