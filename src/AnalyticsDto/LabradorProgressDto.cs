/*
 * Progress event payload; through the reflection processor, the bool depositor flag is sent as int
 * 1 or 0, and the ints are sent as they are.
 */
namespace AnalyticsDto
{
    [AnalyticsEventName("LabradorProgress")]
    public class LabradorProgressDto
    {
        [AnalyticsParameterName("time_to_end")] 
        public int timeToEnd;

        [AnalyticsParameterName("level_id")] 
        public int levelId;

        [AnalyticsParameterName("is_client_depositor")]
        public bool isClientDepositor;

        [AnalyticsParameterName("progress")] 
        public int progress;
    }
}
