/*
 * A BaseDialog subclass whose open hook does no setup of its own.
 */
using UnityEngine;

public class InformationDialog : BaseDialog
{

    public InformationDialog() { }
    protected override void OnOpen(params object[] param)
    {
    }
}
