/// <summary>
/// Event arguments carrying a value of type T before and after a change.
/// </summary>
public class ValueChangedArgs<T> : GameEventArgs
{
    public T Old { get; set; }
    public T New { get; set; }
}
