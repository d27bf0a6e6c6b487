/*
 * Start event payload, sharing three fields with the progress event; each tagged field becomes one
 * named parameter.
 */
namespace AnalyticsDto
{
    [AnalyticsEventName("LabradorStart")]
    public class LabradorStartDto
    {
        [AnalyticsParameterName("time_to_end")] 
        public int timeToEnd;

        [AnalyticsParameterName("level_id")] 
        public int levelId;

        [AnalyticsParameterName("is_client_depositor")]
        public bool isClientDepositor;
    }
}
