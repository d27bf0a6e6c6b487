/*
 * Serializable record that holds the name of one mail item.
 */
using System;

[Serializable]
public class MailSaveItem
{
	public string Name;
}
