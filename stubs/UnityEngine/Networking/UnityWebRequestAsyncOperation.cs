// Stand-in for Unity's UnityEngine.Networking.UnityWebRequestAsyncOperation (not the engine): done when the response arrives.
namespace UnityEngine.Networking
{
    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
    }
}
