// Stand-in for Unity's UnityEngine.AsyncOperation, written for this game; not Unity's code.
using System;

namespace UnityEngine
{
    /// <summary>
    /// A scene operation; a completed handler added after it finished runs at once.
    /// </summary>
    public class AsyncOperation : YieldInstruction
    {
        private Action<AsyncOperation> _completed;

        public bool isDone { get; private set; }

        public event Action<AsyncOperation> completed
        {
            add
            {
                if (isDone)
                {
                    value(this);
                }
                else
                {
                    _completed += value;
                }
            }
            remove => _completed -= value;
        }

        internal void Complete()
        {
            isDone = true;
            var handlers = _completed;
            _completed = null;
            handlers?.Invoke(this);
        }
    }
}
