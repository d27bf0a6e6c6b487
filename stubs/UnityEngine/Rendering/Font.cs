// Stand-in for Unity's UnityEngine.Font (not the engine): a named font asset.
namespace UnityEngine
{
    public class Font : Object
    {
    }
}
