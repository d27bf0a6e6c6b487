/// <summary>
/// Where a new window goes among its parent's children.
/// </summary>
public enum Sibling
{
    SetAsLastSibling,
    SetAsFirstSibling
}
