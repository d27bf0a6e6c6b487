/*
 * Scriptable list of dialog references from which windows are instantiated by name.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = NAME, menuName = "Scriptable Objects/References/DialogDataBase")]
public class DialogDataBase : ScriptableObject
{
    public const string NAME = "DialogDataBase";
    [Expanded(true)]
    public List<Dialog.ReferenceSO.ReferenceDialog> dialogs;

    public T GetWindow<T>(string name) where T : BaseDialog
    {
        // Matching uses the reference asset's name, not the dialog's nameId. An unmatched name
        // leaves resSO null, and the next call then throws.
        var resSO = dialogs.Find(res => res != null && res.name.Equals(name));
        var source = resSO.GetSource();
        if (source == null) return null;
        return Instantiate(source) as T;
    }
}
