using UnityEngine;
using UnityEngine.UI;

namespace GalriTec.Common.HorizontalScrollPanel
{
    /// <summary>
    /// One item of an ExpandScrollUI. Clicking its DragAreaImage makes the panel expand it;
    /// subclasses show or hide their content in OnExpand and OnShrink.
    /// </summary>
    public abstract class ExpandElement : MonoBehaviour
    {
        /// <summary>
        /// The image whose clicks expand this element.
        /// </summary>
        public Image DragAreaImage;

        private RectTransform _rectTransform;

        /// <summary>
        /// The element's own RectTransform, whose width the panel tweens.
        /// </summary>
        public RectTransform RectTransform
        {
            get
            {
                if (_rectTransform == null)
                {
                    _rectTransform = GetComponent<RectTransform>();
                }

                return _rectTransform;
            }
        }

        /// <summary>
        /// Called by the panel when this element becomes the expanded one.
        /// </summary>
        public void Expand()
        {
            OnExpand();
        }

        /// <summary>
        /// Called by the panel when another element is expanded.
        /// </summary>
        public void Shrink()
        {
            OnShrink();
        }

        protected abstract void OnExpand();

        protected abstract void OnShrink();
    }
}
