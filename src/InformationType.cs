/// <summary>
/// Information categories; Default is zero, so the default value.
/// </summary>
public enum InformationType
{
    Default, Pet, Plantation
}
