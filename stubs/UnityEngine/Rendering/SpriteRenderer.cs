// Stand-in for Unity's UnityEngine.SpriteRenderer, written for this game; not Unity's code.
namespace UnityEngine
{
    /// <summary>Holds its sprite and tint; draws nothing.</summary>
    public class SpriteRenderer : Renderer
    {
        [SerializeField] private Sprite _sprite;
        [SerializeField] private Color _color = Color.white;

        public Sprite sprite
        {
            get { return _sprite; }
            set { _sprite = value; }
        }

        public Color color
        {
            get { return _color; }
            set { _color = value; }
        }
    }
}
