// Stand-in for Unity (not the engine): UnityEngine.SceneManagement.Scene and LoadSceneMode.
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single,
        Additive
    }

    public struct Scene
    {
        internal readonly int _handle;

        internal Scene(int handle) => _handle = handle;

        public string name => SceneManager.NameOf(_handle);

        public bool isLoaded => SceneManager.IsLoaded(_handle);

        public GameObject[] GetRootGameObjects()
        {
            int handle = _handle;
            return EngineLoop.s_objects.Where(go => go._transform._parent == null && go._scene == handle).ToArray();
        }
    }
}
