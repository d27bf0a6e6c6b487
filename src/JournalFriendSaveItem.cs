/*
 * Serializable record that holds the id of one journal friend.
 */
using System;

[Serializable]
public class JournalFriendSaveItem
{
    public string id;
}
