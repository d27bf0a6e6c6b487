/*
 * ScriptableObject asset holding a list of MechanicBundleVersionConnect entries, creatable from
 * the asset menu.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "M3MechanicsCompability", menuName = "Scriptable Objects/M3MechanicsCompability")]
public class M3MechanicsCompability : ScriptableObject
{
    public List<MechanicBundleVersionConnect> list;
}
