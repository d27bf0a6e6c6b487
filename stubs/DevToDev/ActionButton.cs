// Stand-in for the devtodev push SDK (not the real SDK): the button a push was opened with.
namespace DevToDev
{
    public class ActionButton
    {
    }
}
