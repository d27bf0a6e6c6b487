// Stand-in for Unity's UnityEngine.Networking.DownloadHandler (not the engine): the body a request received.
namespace UnityEngine.Networking
{
    public class DownloadHandler
    {
        internal byte[] _data;

        public byte[] data => _data;
    }
}
