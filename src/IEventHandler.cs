/// <summary>Marker of the objects EventManager calls by interface.</summary>
public interface IEventHandler
{
}
