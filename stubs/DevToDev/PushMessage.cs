// Stand-in for the devtodev push SDK (not the real SDK): an opened push message.
namespace DevToDev
{
    public class PushMessage
    {
    }
}
