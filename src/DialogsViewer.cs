/*
 * Singleton holding a list of dialogs; Add appends without checking for null or duplicates.
 */
using System.Collections.Generic;

public class DialogsViewer : MonoSingleton<DialogsViewer>
{
	public List<BaseDialog> ListDialogs;

	
	public void Add(BaseDialog data)
	{
		ListDialogs.Add(data);
	}
}
