/*
 * Asset holding a list of reward entries, each pairing a friend count with a frendies reward
 * amount.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenuAttribute(fileName = "FrendiesSettings", menuName = "Scriptable Objects/FrendiesSettings")]
public class FrendiesSettings : ScriptableObject
{
    #region Scriptable Object Fields

    public List<FrendiesSet> frendiesRewards = new List<FrendiesSet>();

    #endregion
    
    /// <summary>
    /// Marked serializable so list entries are stored and editable in the inspector.
    /// </summary>
    [System.Serializable]
    public struct FrendiesSet
    {
        public int friendCount;
        public int frendiesReward;
    }
}
