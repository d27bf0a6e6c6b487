/// <summary>
/// A path request waiting in a pathfinder's queue; requests are answered at once, so none wait.
/// </summary>
public class QueuePath
{
}
