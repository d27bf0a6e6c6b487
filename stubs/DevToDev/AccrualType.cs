// Stand-in for the devtodev analytics SDK (not the real SDK): how currency was received.
namespace DevToDev
{
    public enum AccrualType
    {
        Earned,
        Purchased
    }
}
