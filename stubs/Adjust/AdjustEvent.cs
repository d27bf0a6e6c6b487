// Stand-in for the Adjust SDK (not the real SDK): an event by its token.
namespace com.adjust.sdk
{
    public class AdjustEvent
    {
        internal readonly string eventToken;

        public AdjustEvent(string eventToken)
        {
            this.eventToken = eventToken;
        }
    }
}
