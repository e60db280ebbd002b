// Stand-in for UniRx.Triggers, written for this game; not UniRx's code.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

namespace UniRx.Triggers
{
    /// <summary>
    /// Extensions that add a trigger component to the object and observe its events.
    /// </summary>
    public static class ObservableTriggerExtensions
    {
        public static IObservable<PointerEventData> OnPointerClickAsObservable(this UIBehaviour component)
        {
            return Trigger<ObservablePointerClickTrigger>(component).Subject;
        }

        public static IObservable<PointerEventData> OnPointerEnterAsObservable(this UIBehaviour component)
        {
            return Trigger<ObservablePointerEnterTrigger>(component).Subject;
        }

        public static IObservable<PointerEventData> OnPointerExitAsObservable(this UIBehaviour component)
        {
            return Trigger<ObservablePointerExitTrigger>(component).Subject;
        }

        public static IObservable<PointerEventData> OnBeginDragAsObservable(this UIBehaviour component)
        {
            return Trigger<ObservableBeginDragTrigger>(component).Subject;
        }

        public static IObservable<PointerEventData> OnDragAsObservable(this UIBehaviour component)
        {
            return Trigger<ObservableDragTrigger>(component).Subject;
        }

        public static IObservable<PointerEventData> OnEndDragAsObservable(this UIBehaviour component)
        {
            return Trigger<ObservableEndDragTrigger>(component).Subject;
        }

        public static IObservable<Unit> OnDisableAsObservable(this GameObject gameObject)
        {
            return Trigger<ObservableEnableTrigger>(gameObject).DisableSubject;
        }

        private static T Trigger<T>(Component component) where T : Component
        {
            return Trigger<T>(component == null ? null : component.gameObject);
        }

        private static T Trigger<T>(GameObject gameObject) where T : Component
        {
            // A null component or object throws here, unlike UniRx's trigger extensions, which
            // return an empty observable for it.
            if (gameObject == null)
            {
                throw new ArgumentNullException(nameof(gameObject));
            }

            return gameObject.GetComponent<T>() ?? gameObject.AddComponent<T>();
        }
    }

    /// <summary>
    /// Base of the triggers: their observers complete when the trigger is destroyed.
    /// </summary>
    public abstract class ObservableTriggerBase : MonoBehaviour
    {
        protected abstract void RaiseOnCompletedOnDestroy();

        protected override void OnDestroyed()
        {
            RaiseOnCompletedOnDestroy();
        }
    }

    /// <summary>
    /// A trigger passing on one kind of pointer event.
    /// </summary>
    public abstract class ObservablePointerTrigger : ObservableTriggerBase
    {
        internal readonly Subject<PointerEventData> Subject = new Subject<PointerEventData>();

        protected override void RaiseOnCompletedOnDestroy()
        {
            Subject.OnCompleted();
        }
    }

    public class ObservablePointerClickTrigger : ObservablePointerTrigger, IPointerClickHandler
    {
        void IPointerClickHandler.OnPointerClick(PointerEventData eventData)
        {
            Subject.OnNext(eventData);
        }
    }

    public class ObservablePointerEnterTrigger : ObservablePointerTrigger, IPointerEnterHandler
    {
        void IPointerEnterHandler.OnPointerEnter(PointerEventData eventData)
        {
            Subject.OnNext(eventData);
        }
    }

    public class ObservablePointerExitTrigger : ObservablePointerTrigger, IPointerExitHandler
    {
        void IPointerExitHandler.OnPointerExit(PointerEventData eventData)
        {
            Subject.OnNext(eventData);
        }
    }

    public class ObservableBeginDragTrigger : ObservablePointerTrigger, IBeginDragHandler
    {
        void IBeginDragHandler.OnBeginDrag(PointerEventData eventData)
        {
            Subject.OnNext(eventData);
        }
    }

    public class ObservableDragTrigger : ObservablePointerTrigger, IDragHandler
    {
        void IDragHandler.OnDrag(PointerEventData eventData)
        {
            Subject.OnNext(eventData);
        }
    }

    public class ObservableEndDragTrigger : ObservablePointerTrigger, IEndDragHandler
    {
        void IEndDragHandler.OnEndDrag(PointerEventData eventData)
        {
            Subject.OnNext(eventData);
        }
    }

    /// <summary>
    /// Passes on the object's OnDisable.
    /// </summary>
    public class ObservableEnableTrigger : ObservableTriggerBase
    {
        internal readonly Subject<Unit> DisableSubject = new Subject<Unit>();

        /// <summary>
        /// Only OnDisable is passed on in this stub; UniRx's ObservableEnableTrigger also passes on
        /// OnEnable.
        /// </summary>
        private void OnDisable()
        {
            DisableSubject.OnNext(Unit.Default);
        }

        protected override void RaiseOnCompletedOnDestroy()
        {
            DisableSubject.OnCompleted();
        }
    }

    /// <summary>
    /// Disposes what AddTo gave it when its object is destroyed, awakened or not.
    /// </summary>
    public class ObservableDestroyTrigger : MonoBehaviour
    {
        private readonly List<IDisposable> _disposables = new List<IDisposable>();

        public void AddDisposableOnDestroy(IDisposable disposable)
        {
            if (this == null)
            {
                disposable.Dispose();
                return;
            }

            _disposables.Add(disposable);
        }

        protected override void OnDestroyed()
        {
            var disposables = _disposables.ToArray();
            _disposables.Clear();
            foreach (var disposable in disposables)
            {
                disposable.Dispose();
            }
        }
    }
}
