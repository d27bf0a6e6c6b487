/*
 * Wraps a named tutorial with two caller-supplied conditions, one for scheduling and one for
 * showing, plus a queue flag.
 */
using System;

public class SchedulableFUE
{
    private Func<bool> _shouldSheduleCondition;
    private Func<bool> _shouldLoadCondition;

    public SchedulableFUE(
        string fueName
        , Func<bool> shouldScheduleCondition
        , Func<bool> shouldLoadCondition
        , bool useQueue = false
    )
    {
        this.Name = fueName;
        this._shouldSheduleCondition = shouldScheduleCondition;
        this._shouldLoadCondition = shouldLoadCondition;
        this.UseQueue = useQueue;
    }

    public string Name { get; private set; }
    public bool UseQueue { get; private set; }

    /// <summary>
    /// Each call invokes the stored delegate afresh with no caching; a null condition given to the
    /// constructor makes the call throw.
    /// </summary>
    public bool ShouldScheduleFUE()
    {
        return _shouldSheduleCondition.Invoke();
    }

    public bool ShouldShowFUE()
    {
        return _shouldLoadCondition.Invoke();
    }
}
