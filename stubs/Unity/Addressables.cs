// Stand-in for Unity's Addressables: loads the game's content at an address, synchronously.
using UnityEngine.ResourceManagement.AsyncOperations;

namespace UnityEngine.AddressableAssets
{
    public static class Addressables
    {
        /// <summary>
        /// The load finishes synchronously here; Unity's Addressables loads in the background until
        /// the handle completes.
        /// </summary>
        public static AsyncOperationHandle<T> LoadAssetAsync<T>(string key)
        {
            return new AsyncOperationHandle<T>(RoR2.GameContent.Find(key) is T found ? found : default(T));
        }
    }
}

namespace UnityEngine.ResourceManagement.AsyncOperations
{
    public struct AsyncOperationHandle<T>
    {
        internal AsyncOperationHandle(T result)
        {
            Result = result;
        }

        public T Result { get; }

        public T WaitForCompletion()
        {
            return Result;
        }
    }
}
