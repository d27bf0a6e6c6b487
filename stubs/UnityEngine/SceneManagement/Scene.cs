// Stand-in for Unity (not the engine): UnityEngine.SceneManagement.Scene and LoadSceneMode.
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
    }
}
