/*
 * Lets Addressables AsyncOperationHandle values be awaited directly by supplying GetAwaiter
 * extension methods for the untyped handle, a handle of one UnityEngine.Object and a handle of an
 * IList of objects. Each awaiter counts the operation complete once Status leaves None. It hooks
 * the compiler's continuation onto the handle's Completed event and returns Result without
 * checking for failure. The awaits on LoadAssetAsync<TextAsset> in GameAddresses and Localization
 * bind to the typed awaiter through this namespace's using.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.ResourceManagement.AsyncOperations;

namespace GalriTec.Common.Core.GameAssetsManager
{
    public static class AsyncOperationHandleExtensions
    {
        /// <summary>
        /// 为AsyncOperationHandle添加GetAwaiter方法，使其可以被await
        /// </summary>
        public static AsyncOperationAwaiter GetAwaiter(this AsyncOperationHandle operation)
        {
            return new AsyncOperationAwaiter(operation);
        }

        /// <summary>
        /// 为AsyncOperationHandle添加GetAwaiter方法，使其可以被await，支持泛型
        /// </summary>
        public static AsyncOperationAwaiter<T> GetAwaiter<T>(this AsyncOperationHandle<T> operation) where T : UnityEngine.Object
        {
            return new AsyncOperationAwaiter<T>(operation);
        }

        /// <summary>
        /// 为AsyncOperationHandle添加GetAwaiter方法，使其可以被await，支持List泛型
        /// </summary>
        public static AsyncListOperationAwaiter<T> GetAwaiter<T>(this AsyncOperationHandle<IList<T>> operation) where T : UnityEngine.Object
        {
            // For a handle of IList<T>, the single-object overload can't apply because IList<T> is
            // not a UnityEngine.Object, so await resolves here.
            return new AsyncListOperationAwaiter<T>(operation);
        }

        /// <summary>
        /// AsyncOperation的Awaiter实现
        /// </summary>
        public struct AsyncOperationAwaiter : INotifyCompletion
        {
            private readonly AsyncOperationHandle _operation;

            public AsyncOperationAwaiter(AsyncOperationHandle operation)
            {
                _operation = operation;
            }

            /// <summary>
            /// None means still running; Succeeded and Failed both count as complete, so a failed
            /// load resumes the await just like a successful one.
            /// </summary>
            public bool IsCompleted => _operation.Status != AsyncOperationStatus.None;

            public void OnCompleted(Action continuation)
            {
                // Only reached when IsCompleted was false; the handler ignores the handle passed
                // to it and simply resumes the awaiting method.
                _operation.Completed += op =>
                {
                    continuation?.Invoke();
                };
            }

            public object GetResult()
            {
                // No status or exception check: a failed operation returns whatever Result holds.
                return _operation.Result;
            }
        }

        /// <summary>
        /// 带类型的AsyncOperation的Awaiter实现
        /// </summary>
        public struct AsyncOperationAwaiter<T> : INotifyCompletion where T : UnityEngine.Object
        {
            private readonly AsyncOperationHandle<T> _operation;

            public AsyncOperationAwaiter(AsyncOperationHandle<T> operation)
            {
                _operation = operation;
            }

            public bool IsCompleted => _operation.Status != AsyncOperationStatus.None;

            public void OnCompleted(Action continuation)
            {
                _operation.Completed += op =>
                            {
                            continuation?.Invoke();
                            };
            }

            public T GetResult()
            {
                return _operation.Result;
            }
        }

        /// <summary>
        /// 带类型的AsyncOperation（List）的Awaiter实现
        /// </summary>
        public struct AsyncListOperationAwaiter<T> : INotifyCompletion where T : UnityEngine.Object
        {
            private readonly AsyncOperationHandle<IList<T>> _operation;

            public AsyncListOperationAwaiter(AsyncOperationHandle<IList<T>> operation)
            {
                _operation = operation;
            }

            public bool IsCompleted => _operation.Status != AsyncOperationStatus.None;

            public void OnCompleted(Action continuation)
            {
                _operation.Completed += op =>
                            {
                            continuation?.Invoke();
                            };
            }

            public IList<T> GetResult()
            {
                return _operation.Result;
            }
        }
    }
}
