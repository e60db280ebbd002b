// Stand-in for Unity's UnityEngine.RectTransform, written for this game; not Unity's code.
namespace UnityEngine
{
    /// <summary>
    /// A Transform with a rectangle laid out against its parent's rectangle by anchors, an anchored
    /// position and a size delta. The pivot is Unity's default, the centre.
    /// </summary>
    public class RectTransform : Transform
    {
        [SerializeField] private Vector2 _anchorMin = new Vector2(0.5f, 0.5f);
        [SerializeField] private Vector2 _anchorMax = new Vector2(0.5f, 0.5f);
        [SerializeField] private Vector2 _anchoredPosition = Vector2.zero;
        [SerializeField] private Vector2 _sizeDelta = new Vector2(100f, 100f);

        public Vector2 anchorMin
        {
            get => _anchorMin;
            set => _anchorMin = value;
        }

        public Vector2 anchorMax
        {
            get => _anchorMax;
            set => _anchorMax = value;
        }

        public Vector2 anchoredPosition
        {
            get => _anchoredPosition;
            set => _anchoredPosition = value;
        }

        public Vector2 sizeDelta
        {
            get => _sizeDelta;
            set => _sizeDelta = value;
        }

        /// <summary>
        /// The rectangle in local space: size = sizeDelta + (anchorMax - anchorMin) * parent size.
        /// Outside a RectTransform parent the parent size is the screen; a root Canvas covers the
        /// screen, as Unity drives it.
        /// </summary>
        public Rect rect
        {
            get
            {
                Vector2 size;
                if (parent is RectTransform parentRect)
                {
                    var parentSize = parentRect.rect;
                    size = _sizeDelta + (_anchorMax - _anchorMin) * new Vector2(parentSize.width, parentSize.height);
                }
                else if (GetComponent<Canvas>() != null)
                {
                    size = new Vector2(Screen.width, Screen.height);
                }
                else
                {
                    size = _sizeDelta + (_anchorMax - _anchorMin) * new Vector2(Screen.width, Screen.height);
                }

                return new Rect(-size.x * 0.5f, -size.y * 0.5f, size.x, size.y);
            }
        }
    }
}
