/// <summary>
/// Empty base type for the parameters passed to the FUE dialog.
/// </summary>
public class FUEParams
{
}
