// Stand-in for Unity's UnityEngine.KeyCode (not the engine): the keys the game reads, with Unity's values.
namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0,
        Escape = 27,
        H = 104,
        J = 106,
        K = 107,
        L = 108,
        UpArrow = 273,
        DownArrow = 274,
        RightArrow = 275,
        LeftArrow = 276
    }
}
