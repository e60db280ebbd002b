// Stand-in for Unity Addressables' AsyncOperationHandle and AsyncOperationHandle<TObject>, written for this game; not Unity's code.
using System;

namespace UnityEngine.ResourceManagement.AsyncOperations
{
    /// <summary>A view of a running or finished operation; a default handle is invalid and throws on use.</summary>
    public struct AsyncOperationHandle<TObject>
    {
        private readonly Operation _operation;

        internal AsyncOperationHandle(Operation operation)
        {
            _operation = operation;
        }

        public AsyncOperationStatus Status => Valid.Status;
        /// <summary>The result once succeeded; default while running or after a failure.</summary>
        public TObject Result => Valid.Result is TObject result ? result : default;

        public event Action<AsyncOperationHandle<TObject>> Completed
        {
            add
            {
                var handle = this;
                Valid.AddHandler(value, () => value(handle));
            }
            remove
            {
                Valid.RemoveHandler(value);
            }
        }

        private Operation Valid => _operation ?? throw new InvalidOperationException("Attempting to use an invalid operation handle");
    }

    /// <summary>The untyped view of an operation; Result is an object.</summary>
    public struct AsyncOperationHandle
    {
        private readonly Operation _operation;

        public AsyncOperationStatus Status => Valid.Status;
        public object Result => Valid.Result;

        public event Action<AsyncOperationHandle> Completed
        {
            add
            {
                var handle = this;
                Valid.AddHandler(value, () => value(handle));
            }
            remove
            {
                Valid.RemoveHandler(value);
            }
        }

        private Operation Valid => _operation ?? throw new InvalidOperationException("Attempting to use an invalid operation handle");
    }
}
