// Stand-in for Unity's UnityEngine.UI.Button, written for this game; not Unity's code.
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    /// <summary>
    /// Invokes onClick on a left click while it is active, enabled and interactable.
    /// </summary>
    public class Button : UIBehaviour, IPointerClickHandler
    {
        [SerializeField] private bool _interactable = true;
        private readonly UnityEvent _onClick = new UnityEvent();

        public UnityEvent onClick => _onClick;

        public void OnPointerClick(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left || !isActiveAndEnabled || !_interactable)
            {
                return;
            }

            _onClick.Invoke();
        }
    }
}
