// Stand-in for Unity's UnityEngine.Experimental.U2D.SpriteShapeRenderer, written for this game; not Unity's code.
namespace UnityEngine.Experimental.U2D
{
    /// <summary>Holds its tint; draws nothing.</summary>
    public class SpriteShapeRenderer : Renderer
    {
        [SerializeField] private Color _color = Color.white;

        public Color color
        {
            get { return _color; }
            set { _color = value; }
        }
    }
}
