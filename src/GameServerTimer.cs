/*
 * Estimates the current server time in seconds from the last server timestamp and its offset from
 * the local clock, and rates how far that estimate can be trusted.
 */
using UnityEngine;

public class GameServerTimer
{
    private int _serverTS;
    private int _diff;

    public void UpdateServerTS(long ts)
    {
        _serverTS = (int)(ts / 1000);
        _diff = _serverTS - DateTimeUtils.GetCurrentTime();
    }

    public GameServerTimerResult GetCurrentServerTS()
    {
        GameServerTimerResult result = new GameServerTimerResult();

        // Zero means no update has arrived yet, so the local time is returned as it is.
        if (_serverTS == 0)
        {
            result.status = GameServerTimerStatus.NotConnected;
            result.value = DateTimeUtils.GetCurrentTime();

            return result;
        }

        int expectedTS = DateTimeUtils.GetCurrentTime() + _diff;
        // _serverTS does not advance, so the estimate drifts away from it over time. For example,
        // server 1000 and local 900 at the update, then local 950 now, gives 1050, which is 50
        // past the sync. Beyond MAX_SERVER_TIME_SPAN the value is clamped to within that span of
        // _serverTS.
        if (Mathf.Abs(_serverTS - expectedTS) > ConstantsNetwork.MAX_SERVER_TIME_SPAN)
        {
            result.status = GameServerTimerStatus.NotReliable;
            result.value = Mathf.Clamp(expectedTS, _serverTS - ConstantsNetwork.MAX_SERVER_TIME_SPAN, _serverTS + ConstantsNetwork.MAX_SERVER_TIME_SPAN);

            return result;
        }

        result.status = GameServerTimerStatus.Reliable;
        result.value = expectedTS;

        return result;
    }
}
