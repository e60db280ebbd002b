// Stand-in for Unity's pointer event dispatch (EventSystem, ExecuteEvents), written for this game; not Unity's code.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.EventSystems
{
    /// <summary>
    /// Stand-in only: the host's pointer. Each event goes, as ExecuteEvents.ExecuteHierarchy sends
    /// it, to the nearest object from the target up its parents that has an active and enabled
    /// component implementing the handler, and to every such component there. Each method returns
    /// the object that handled the event, or null.
    /// </summary>
    public static class PointerInput
    {
        private static readonly Dictionary<PointerEventData.InputButton, Vector2> LastPositions = new Dictionary<PointerEventData.InputButton, Vector2>();
        private static readonly Dictionary<PointerEventData.InputButton, GameObject> DragObjects = new Dictionary<PointerEventData.InputButton, GameObject>();

        /// <summary>
        /// A press and release on the target: pointer down, pointer up, then click.
        /// </summary>
        public static GameObject Click(GameObject target, PointerEventData.InputButton button = PointerEventData.InputButton.Left, Vector2 position = default)
        {
            var data = MakeData(button, position);
            ExecuteHierarchy<IPointerDownHandler>(target, h => h.OnPointerDown(data));
            ExecuteHierarchy<IPointerUpHandler>(target, h => h.OnPointerUp(data));
            return ExecuteHierarchy<IPointerClickHandler>(target, h => h.OnPointerClick(data));
        }

        /// <summary>
        /// Starts a drag with the button on the target. The moves and the end of this drag go to
        /// the object that took its begin, as Unity's pointerDrag, wherever the pointer is.
        /// </summary>
        public static GameObject BeginDrag(GameObject target, PointerEventData.InputButton button, Vector2 position)
        {
            LastPositions.Remove(button);
            var data = MakeData(button, position);
            var handler = ExecuteHierarchy<IBeginDragHandler>(target, h => h.OnBeginDrag(data));
            DragObjects[button] = handler;
            return handler;
        }

        public static GameObject Drag(GameObject target, PointerEventData.InputButton button, Vector2 position)
        {
            var data = MakeData(button, position);
            return ExecuteHierarchy<IDragHandler>(DragTarget(target, button), h => h.OnDrag(data));
        }

        public static GameObject EndDrag(GameObject target, PointerEventData.InputButton button, Vector2 position)
        {
            var data = MakeData(button, position);
            var handler = ExecuteHierarchy<IEndDragHandler>(DragTarget(target, button), h => h.OnEndDrag(data));
            DragObjects.Remove(button);
            LastPositions.Remove(button);
            return handler;
        }

        public static GameObject Enter(GameObject target, Vector2 position = default)
        {
            var data = new PointerEventData { position = position };
            return ExecuteHierarchy<IPointerEnterHandler>(target, h => h.OnPointerEnter(data));
        }

        public static GameObject Exit(GameObject target, Vector2 position = default)
        {
            var data = new PointerEventData { position = position };
            return ExecuteHierarchy<IPointerExitHandler>(target, h => h.OnPointerExit(data));
        }

        private static GameObject DragTarget(GameObject target, PointerEventData.InputButton button)
        {
            return DragObjects.TryGetValue(button, out var dragObject) && dragObject != null ? dragObject : target;
        }

        private static PointerEventData MakeData(PointerEventData.InputButton button, Vector2 position)
        {
            var delta = LastPositions.TryGetValue(button, out var last) ? position - last : Vector2.zero;
            LastPositions[button] = position;
            return new PointerEventData { position = position, delta = delta, button = button };
        }

        private static GameObject ExecuteHierarchy<T>(GameObject target, Action<T> call) where T : class, IEventSystemHandler
        {
            for (var t = target != null ? target.transform : null; t != null; t = t.parent)
            {
                var handlers = t.gameObject.GetComponents<Component>().Where(c => c is T && IsLive(c)).ToList();
                if (handlers.Count == 0)
                {
                    continue;
                }

                foreach (var component in handlers)
                {
                    try
                    {
                        call(component as T);
                    }
                    catch (Exception e)
                    {
                        Debug.LogException(e);
                    }
                }

                return t.gameObject;
            }

            return null;
        }

        private static bool IsLive(Component component)
        {
            return component is Behaviour behaviour ? behaviour.isActiveAndEnabled : component.gameObject.activeInHierarchy;
        }
    }
}
