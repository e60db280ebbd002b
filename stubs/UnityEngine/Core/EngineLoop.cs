// Stand-in for Unity's player loop, written for this game; not Unity's code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>
    /// The frame loop: a fixed frame of simulated time, with fixed steps, updates, coroutines, await
    /// continuations and deferred destroys, as Unity's player loop runs them.
    /// </summary>
    public static class EngineLoop
    {
        /// <summary>
        /// Every frame advances simulated time by exactly this much, so Time.deltaTime is the same
        /// each frame, unlike Unity, where a frame lasts as long as it takes to run.
        /// </summary>
        public const float FrameTime = 0.02f;

        private static readonly FrameSynchronizationContext Context = new FrameSynchronizationContext();
        private static readonly List<Coroutine> Coroutines = new List<Coroutine>();
        private static readonly List<(Object target, float time)> PendingDestroys = new List<(Object, float)>();
        private static readonly List<Action> PendingOperations = new List<Action>();
        private static double _fixedAccumulator;

        /// <summary>Once per fixed step, after the MonoBehaviours' FixedUpdate.</summary>
        public static event Action FixedUpdate;

        /// <summary>Once per frame, after the MonoBehaviours' Update.</summary>
        public static event Action Update;

        /// <summary>Once per frame, after the MonoBehaviours' LateUpdate.</summary>
        public static event Action LateUpdate;

        /// <summary>When the application quits.</summary>
        public static event Action Quitting;

        /// <summary>
        /// Installs the loop's synchronization context on this thread, so await continuations run
        /// on the frame loop.
        /// </summary>
        public static void Install()
        {
            SynchronizationContext.SetSynchronizationContext(Context);
        }

        public static void RunFrames(int count)
        {
            for (int i = 0; i < count && !Application.HasQuit; i++)
            {
                Step();
            }
        }

        public static void RunSeconds(float unscaledSeconds)
        {
            RunFrames(Mathf.CeilToInt(unscaledSeconds / FrameTime - 0.001f));
        }

        /// <summary>
        /// One frame of FrameTime unscaled seconds.
        /// </summary>
        public static void Step()
        {
            Install();
            Time.BeginFrame(FrameTime);
            Input.BeginFrame();

            foreach (var operation in Take(PendingOperations))
            {
                Guard(operation);
            }

            // Continuations of finished loads run before the new objects' Start, as the game's
            // level set-up expects.
            Context.RunPosted();
            RunStarts();
            _fixedAccumulator += Time.deltaTime;
            while (_fixedAccumulator >= Time.fixedDeltaTime - 0.00001)
            {
                _fixedAccumulator -= Time.fixedDeltaTime;
                Time.BeginFixedStep();
                CallAll("FixedUpdate");
                Raise(FixedUpdate);
                Time.EndFixedStep();
            }

            RunStarts();
            CallAll("Update");
            Raise(Update);
            RunCoroutines();
            Context.RunPosted();
            CallAll("LateUpdate");
            Raise(LateUpdate);
            // Called once per frame in this stub, while Unity calls OnGUI several times a frame,
            // once for each GUI event such as layout and repaint.
            CallAll("OnGUI");
            RunDestroys();
            Input.EndFrame();
        }

        internal static void RaiseQuitting()
        {
            Raise(Quitting);
        }

        /// <summary>
        /// Runs the operation at the start of the next frame (scene loads, asset loads).
        /// </summary>
        internal static void NextFrame(Action operation)
        {
            PendingOperations.Add(operation);
        }

        internal static void ScheduleDestroy(Object target, float delay)
        {
            PendingDestroys.Add((target, Time.time + delay));
        }

        /// <summary>
        /// Every active object in a loaded scene, parents before children, scenes in load order.
        /// </summary>
        internal static IEnumerable<GameObject> LiveGameObjects()
        {
            foreach (var scene in SceneManager.LoadedScenes.ToList())
            {
                foreach (var root in scene.GetRootGameObjects())
                {
                    foreach (var go in Walk(root))
                    {
                        yield return go;
                    }
                }
            }
        }

        private static IEnumerable<GameObject> Walk(GameObject go)
        {
            if (go.IsDestroyed || !go.activeSelf)
            {
                yield break;
            }

            yield return go;
            foreach (var child in go.transform.Children.ToList())
            {
                foreach (var descendant in Walk(child.gameObject))
                {
                    yield return descendant;
                }
            }
        }

        private static List<MonoBehaviour> LiveBehaviours()
        {
            // Behaviours run in hierarchy order: parents before children, and scenes in load
            // order. Unity instead follows the Script Execution Order settings and otherwise gives
            // no fixed order.
            return LiveGameObjects().SelectMany(go => go.ComponentList.OfType<MonoBehaviour>()).ToList();
        }

        private static void RunStarts()
        {
            foreach (var behaviour in LiveBehaviours())
            {
                if (!behaviour.Started && behaviour.Awoken && behaviour.enabled && !behaviour.IsDestroyed && behaviour.gameObject.IsLive)
                {
                    behaviour.Started = true;
                    Lifecycle.Call(behaviour, "Start");
                }
            }
        }

        private static void CallAll(string methodName)
        {
            foreach (var behaviour in LiveBehaviours())
            {
                if (behaviour.Started && behaviour.enabled && !behaviour.IsDestroyed && behaviour.gameObject.IsLive)
                {
                    var method = Lifecycle.FindMethod(behaviour.GetType(), methodName);
                    if (method != null)
                    {
                        Lifecycle.Invoke(behaviour, method);
                    }
                }
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var coroutine = new Coroutine { Owner = owner, Routine = routine };
            if (!owner.gameObject.IsLive)
            {
                Debug.LogError("Coroutine couldn't be started because " + owner.name + " is inactive.");
                coroutine.Done = true;
                return coroutine;
            }

            Coroutines.Add(coroutine);
            Advance(coroutine);
            return coroutine;
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (var coroutine in Coroutines.Where(c => c.Owner == (object)owner))
            {
                coroutine.Stopped = true;
            }
        }

        private static void RunCoroutines()
        {
            foreach (var coroutine in Coroutines.ToList())
            {
                if (coroutine.Stopped || coroutine.Done)
                {
                    continue;
                }

                if (coroutine.Waiting != null && !coroutine.Waiting.Done && !coroutine.Waiting.Stopped)
                {
                    continue;
                }

                if (Time.time < coroutine.ResumeTime)
                {
                    continue;
                }

                Advance(coroutine);
            }

            Coroutines.RemoveAll(c => c.Stopped || c.Done);
        }

        /// <summary>
        /// Runs the routine to its next yield and reads what it waits for.
        /// </summary>
        private static void Advance(Coroutine coroutine)
        {
            bool more;
            try
            {
                more = coroutine.Routine.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                more = false;
            }

            if (!more)
            {
                coroutine.Done = true;
                return;
            }

            coroutine.Waiting = null;
            // Only these three kinds of yielded value are read. Any other value resumes the
            // routine on the next frame's coroutine pass, so Unity yield instructions beyond
            // these, such as WaitForEndOfFrame or an AsyncOperation, don't hold the routine back
            // as they do in Unity.
            switch (coroutine.Routine.Current)
            {
                case WaitForSeconds wait:
                    coroutine.ResumeTime = Time.time + wait.Seconds;
                    break;
                case Coroutine inner:
                    coroutine.Waiting = inner;
                    break;
                case IEnumerator nested:
                    coroutine.Waiting = StartCoroutine(coroutine.Owner, nested);
                    break;
            }
        }

        private static void RunDestroys()
        {
            var due = PendingDestroys.Where(d => d.time <= Time.time).ToList();
            PendingDestroys.RemoveAll(d => d.time <= Time.time);
            foreach (var (target, _) in due)
            {
                if (target != null)
                {
                    target.DestroyNow();
                }
            }
        }

        private static List<T> Take<T>(List<T> list)
        {
            var taken = list.ToList();
            list.Clear();
            return taken;
        }

        private static void Raise(Action handlers)
        {
            if (handlers == null)
            {
                return;
            }

            foreach (Action handler in handlers.GetInvocationList())
            {
                Guard(handler);
            }
        }

        private static void Guard(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }

        /// <summary>
        /// Queues await continuations and runs them on the frame loop, as Unity's context does.
        /// </summary>
        private sealed class FrameSynchronizationContext : SynchronizationContext
        {
            private readonly List<(SendOrPostCallback callback, object state)> _posted = new List<(SendOrPostCallback, object)>();

            public override void Post(SendOrPostCallback d, object state)
            {
                lock (_posted)
                {
                    _posted.Add((d, state));
                }
            }

            /// <summary>
            /// Runs the callback at once on the calling thread, even when that is another thread.
            /// Unity's context, when called off the main thread, queues the callback for the main
            /// thread and waits for it.
            /// </summary>
            public override void Send(SendOrPostCallback d, object state)
            {
                d(state);
            }

            public override SynchronizationContext CreateCopy()
            {
                return this;
            }

            internal void RunPosted()
            {
                List<(SendOrPostCallback callback, object state)> posted;
                lock (_posted)
                {
                    posted = Take(_posted);
                }

                foreach (var (callback, state) in posted)
                {
                    Guard(() => callback(state));
                }
            }
        }
    }
}
