/// <summary>
/// Base for a single condition whose IsCompleted result says whether it is met.
/// </summary>
public abstract class BaseRequirement
{
	public abstract bool IsCompleted();
}
