/// <summary>
/// Outcome of a store transaction, from pending to error.
/// </summary>
public enum TXN_RESULT
{
    Pending,
    Authorized,
    Refused,
    Canceled,
    Error
}
