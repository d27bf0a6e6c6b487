/// <summary>
/// Receives a Unity object of type T through PutObject.
/// </summary>
public interface ILocationAsset<T> where T : UnityEngine.Object
{
    void PutObject(T obj);
}
