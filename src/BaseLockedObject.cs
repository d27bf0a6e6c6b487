/// <summary>
/// Base for catalog items with an id, names and lock state. Objects start locked, and
/// ChangeLockedObjectStatus is an empty hook called after Locked changes.
/// </summary>
public class BaseLockedObject
{
	public BaseLockedObject()
	{
		Locked = true;
	}

	public string Id { get; set; }

	public string ElementName { get; set; }

	public string SpriteName { get; set; }

	public bool Locked { get; set; }

	public bool Available { get; set; }

	public virtual void ChangeLockedObjectStatus()
	{
	}
}
