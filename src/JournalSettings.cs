using UnityEngine;
using Assets.Scripts.Cutscene;

/// <summary>
/// Tabs are stored as "disable" flags, so a new asset with both false shows every tab. The public
/// getters invert them.
/// </summary>
[CreateAssetMenu(fileName = "JournalSettings", menuName = "Scriptable Objects/Journal Settings")]
public class JournalSettings : ScriptableObject
{
    [SerializeField]
    private bool _disableFriendsTab = false;

    [SerializeField]
    private bool _disableShoptTab = false;

    public bool IsFriendsTabEnabled()
    {
        return !_disableFriendsTab;
    }

    public bool IsShopTabEnabled()
    {
        return !_disableShoptTab;
    }
}
