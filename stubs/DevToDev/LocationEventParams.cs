// Stand-in for the devtodev analytics SDK (not the real SDK): the parameters of a progression event.
using System.Collections.Generic;

namespace DevToDev
{
    public class LocationEventParams
    {
        private bool _successfulCompletion;
        private long _duration;
        private Dictionary<string, int> _earned;
        private Dictionary<string, int> _spent;

        public void SetSuccessfulCompletion(bool successfulCompletion) { _successfulCompletion = successfulCompletion; }
        public void SetDuration(long duration) { _duration = duration; }
        public void SetEarned(Dictionary<string, int> earned) { _earned = earned; }
        public void SetSpent(Dictionary<string, int> spent) { _spent = spent; }

        public override string ToString()
        {
            return string.Format("success={0} duration={1} earned={2} spent={3}",
                _successfulCompletion, _duration, Analytics.Join(_earned), Analytics.Join(_spent));
        }
    }
}
