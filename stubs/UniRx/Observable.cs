// Stand-in for UniRx (Unit, Observable, Subscribe, AddTo), written for this game; not UniRx's code.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace UniRx
{
    /// <summary>
    /// The value of an event that carries none.
    /// </summary>
    public struct Unit : IEquatable<Unit>
    {
        public static Unit Default => default;

        public bool Equals(Unit other)
        {
            return true;
        }

        public override bool Equals(object obj)
        {
            return obj is Unit;
        }

        public override int GetHashCode()
        {
            return 0;
        }

        public override string ToString()
        {
            return "()";
        }
    }

    /// <summary>
    /// Observables fed by the frame loop.
    /// </summary>
    public static class Observable
    {
        /// <summary>
        /// One value (0) once the scaled time has passed, counted from the next frame's update, then
        /// completes.
        /// </summary>
        public static IObservable<long> Timer(TimeSpan dueTime)
        {
            return new AnonymousObservable<long>(observer =>
            {
                float due = (float)dueTime.TotalSeconds;
                float elapsed = 0f;
                int startFrame = Time.frameCount;
                ActionDisposable subscription = null;
                Action tick = () =>
                {
                    if (subscription.IsDisposed || Time.frameCount == startFrame)
                    {
                        return;
                    }

                    elapsed += Time.deltaTime;
                    if (elapsed >= due)
                    {
                        subscription.Dispose();
                        observer.OnNext(0L);
                        observer.OnCompleted();
                    }
                };
                subscription = new ActionDisposable(() => EngineLoop.Update -= tick);
                EngineLoop.Update += tick;
                return subscription;
            });
        }

        /// <summary>
        /// The count of frames, once per frame from the next one, after the MonoBehaviours' Update.
        /// </summary>
        public static IObservable<long> EveryUpdate()
        {
            return new AnonymousObservable<long>(observer =>
            {
                long count = 0;
                int startFrame = Time.frameCount;
                ActionDisposable subscription = null;
                Action tick = () =>
                {
                    if (!subscription.IsDisposed && Time.frameCount != startFrame)
                    {
                        observer.OnNext(count++);
                    }
                };
                subscription = new ActionDisposable(() => EngineLoop.Update -= tick);
                EngineLoop.Update += tick;
                return subscription;
            });
        }

        /// <summary>
        /// The count of fixed steps, once per fixed step, after the MonoBehaviours' FixedUpdate.
        /// </summary>
        public static IObservable<long> EveryFixedUpdate()
        {
            return new AnonymousObservable<long>(observer =>
            {
                long count = 0;
                ActionDisposable subscription = null;
                Action tick = () =>
                {
                    if (!subscription.IsDisposed)
                    {
                        observer.OnNext(count++);
                    }
                };
                subscription = new ActionDisposable(() => EngineLoop.FixedUpdate -= tick);
                EngineLoop.FixedUpdate += tick;
                return subscription;
            });
        }

        /// <summary>
        /// One value when the application quits, then completes.
        /// </summary>
        public static IObservable<Unit> OnceApplicationQuit()
        {
            return new AnonymousObservable<Unit>(observer =>
            {
                ActionDisposable subscription = null;
                Action quit = () =>
                {
                    if (subscription.IsDisposed)
                    {
                        return;
                    }

                    subscription.Dispose();
                    observer.OnNext(Unit.Default);
                    observer.OnCompleted();
                };
                subscription = new ActionDisposable(() => EngineLoop.Quitting -= quit);
                EngineLoop.Quitting += quit;
                return subscription;
            });
        }
    }

    public static class ObservableExtensions
    {
        public static IDisposable Subscribe<T>(this IObservable<T> source, Action<T> onNext)
        {
            return source.Subscribe(new AnonymousObserver<T>(onNext));
        }
    }

    public static class DisposableExtensions
    {
        /// <summary>
        /// Disposes the subscription when the component's GameObject is destroyed.
        /// </summary>
        public static T AddTo<T>(this T disposable, Component component) where T : IDisposable
        {
            if (component == null)
            {
                disposable.Dispose();
                return disposable;
            }

            return disposable.AddTo(component.gameObject);
        }

        /// <summary>
        /// Disposes the subscription when the GameObject is destroyed.
        /// </summary>
        public static T AddTo<T>(this T disposable, GameObject gameObject) where T : IDisposable
        {
            if (gameObject == null)
            {
                disposable.Dispose();
                return disposable;
            }

            var trigger = gameObject.GetComponent<Triggers.ObservableDestroyTrigger>() ?? gameObject.AddComponent<Triggers.ObservableDestroyTrigger>();
            trigger.AddDisposableOnDestroy(disposable);
            return disposable;
        }
    }

    /// <summary>
    /// A plain subject: passes each value to its current observers.
    /// </summary>
    public sealed class Subject<T> : IObservable<T>, IObserver<T>
    {
        private readonly List<IObserver<T>> _observers = new List<IObserver<T>>();

        public void OnNext(T value)
        {
            foreach (var observer in _observers.ToArray())
            {
                observer.OnNext(value);
            }
        }

        /// <summary>
        /// Observers stay subscribed after an error in this stub, unlike UniRx's Subject, which
        /// stops and drops its observers on the first OnError.
        /// </summary>
        public void OnError(Exception error)
        {
            foreach (var observer in _observers.ToArray())
            {
                observer.OnError(error);
            }
        }

        /// <summary>
        /// After completion this stub still takes new subscribers and passes later values to them,
        /// unlike UniRx's Subject, which ignores values once stopped and completes late subscribers
        /// at once.
        /// </summary>
        public void OnCompleted()
        {
            var observers = _observers.ToArray();
            _observers.Clear();
            foreach (var observer in observers)
            {
                observer.OnCompleted();
            }
        }

        public IDisposable Subscribe(IObserver<T> observer)
        {
            _observers.Add(observer);
            return new ActionDisposable(() => _observers.Remove(observer));
        }
    }

    internal sealed class AnonymousObservable<T> : IObservable<T>
    {
        private readonly Func<IObserver<T>, IDisposable> _subscribe;

        public AnonymousObservable(Func<IObserver<T>, IDisposable> subscribe)
        {
            _subscribe = subscribe;
        }

        public IDisposable Subscribe(IObserver<T> observer)
        {
            return _subscribe(observer);
        }
    }

    internal sealed class AnonymousObserver<T> : IObserver<T>
    {
        private readonly Action<T> _onNext;

        public AnonymousObserver(Action<T> onNext)
        {
            _onNext = onNext;
        }

        public void OnNext(T value)
        {
            _onNext(value);
        }

        public void OnError(Exception error)
        {
            throw error;
        }

        public void OnCompleted()
        {
        }
    }

    /// <summary>
    /// Runs its action on the first Dispose only.
    /// </summary>
    internal sealed class ActionDisposable : IDisposable
    {
        private Action _dispose;

        public ActionDisposable(Action dispose)
        {
            _dispose = dispose;
        }

        public bool IsDisposed => _dispose == null;

        public void Dispose()
        {
            var dispose = _dispose;
            _dispose = null;
            dispose?.Invoke();
        }
    }
}
