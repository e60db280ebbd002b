// Stand-in for the operation behind Unity Addressables' AsyncOperationHandle, written for this game; not Unity's code.
using System;
using System.Collections.Generic;

namespace UnityEngine.ResourceManagement.AsyncOperations
{
    /// <summary>
    /// One load or instantiate. As in Unity it does not finish at once: its work runs at the
    /// start of the next frame (EngineLoop.NextFrame), then its Completed handlers run. A null
    /// result is a failure. A handler added after completion runs at once.
    /// </summary>
    internal sealed class Operation
    {
        private readonly Func<object> _work;
        private readonly List<KeyValuePair<Delegate, Action>> _handlers = new List<KeyValuePair<Delegate, Action>>();

        internal Operation(Func<object> work)
        {
            _work = work;
            EngineLoop.NextFrame(Finish);
        }

        internal AsyncOperationStatus Status { get; private set; }
        internal object Result { get; private set; }

        /// <summary>key is the caller's delegate, so that RemoveHandler can find it again.</summary>
        internal void AddHandler(Delegate key, Action run)
        {
            if (Status != AsyncOperationStatus.None)
            {
                run();
                return;
            }
            _handlers.Add(new KeyValuePair<Delegate, Action>(key, run));
        }

        internal void RemoveHandler(Delegate key)
        {
            int index = _handlers.FindLastIndex(handler => handler.Key.Equals(key));
            if (index >= 0)
            {
                _handlers.RemoveAt(index);
            }
        }

        private void Finish()
        {
            try
            {
                Result = _work();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                Result = null;
            }
            Status = Result != null ? AsyncOperationStatus.Succeeded : AsyncOperationStatus.Failed;
            var handlers = _handlers.ToArray();
            _handlers.Clear();
            foreach (var handler in handlers)
            {
                try
                {
                    handler.Value();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
        }
    }
}
