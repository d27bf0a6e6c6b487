/// <summary>
/// States of account linking: not linked, in progress, or linked.
/// </summary>
public enum AccountLinkingState
{
    NotLinked,
    Linking,
    Linked
}
