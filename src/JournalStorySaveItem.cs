/*
 * Serializable record that holds the id of one journal story.
 */
using System;

[Serializable]
public class JournalStorySaveItem
{
    public string id;
}
