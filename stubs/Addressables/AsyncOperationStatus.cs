// Stand-in for Unity Addressables' UnityEngine.ResourceManagement.AsyncOperations.AsyncOperationStatus, written for this game; not Unity's code.
namespace UnityEngine.ResourceManagement.AsyncOperations
{
    public enum AsyncOperationStatus
    {
        None,
        Succeeded,
        Failed,
    }
}
