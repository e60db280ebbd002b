// Stand-in for Unity's UnityEngine.BoxCollider2D, written for this game; not Unity's code.
namespace UnityEngine
{
    public class BoxCollider2D : Collider2D
    {
        private Vector2 _size = new Vector2(1f, 1f);

        public Vector2 size
        {
            get => _size;
            set => _size = value;
        }

        internal override Shape2D WorldShape()
        {
            LocalFrame(out var center, out var axisX, out var axisY);
            return Shape2D.Box(center, axisX * (_size.x * 0.5f), axisY * (_size.y * 0.5f));
        }
    }
}
