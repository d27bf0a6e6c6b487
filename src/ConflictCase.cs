/// <summary>
/// A conflict between this device's save and another one, resolved by syncing with an account.
/// </summary>
public abstract class ConflictCase
{
    public abstract GameServerAccount GetSyncAccount();
}
