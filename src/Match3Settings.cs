/*
 * Asset listing additional match-3 data entries.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(menuName = "Settings/Match3Settings")]
public class Match3Settings : ScriptableObject
{
    public List<AdditionalMatch3Data> match3List = new List<AdditionalMatch3Data>();
}
