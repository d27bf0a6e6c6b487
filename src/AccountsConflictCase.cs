/*
 * A conflict case that offers its stored conflicting account for synchronization.
 */
using UnityEngine;

public class AccountsConflictCase : ConflictCase
{
	public GameServerAccount conflictAccount;
	public string reason;

	public override GameServerAccount GetSyncAccount()
	{
		return conflictAccount;
	}
}
