/*
 * Data holder for a friendies amount, whether it was received, and its source.
 */
namespace GameUtils
{
    public class FriendiesActionParams
    {
        public bool isReceived;

        public int amount;

        public SourceParameters sourceParams;
    }
}
