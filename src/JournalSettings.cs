using SimpleJSON.ExpanedEnums;
using UnityEngine;
using Assets.Scripts.Cutscene;
using Assets.Scripts.Cutscene.Actions;
using Assets.Scripts.Cutscene.Actions.Dialogs;
using Assets.Scripts.Cutscene.Actions.Levels;
using Assets.Scripts.Cutscene.Conditions;
using Assets.Scripts.Cutscene.Conditions.Levels;
using Assets.Scripts.Cutscene.Conditions.PlayerStates;
using Assets.Scripts.Cutscene.Parsers;
using Assets.Scripts.Cutscene.Conditions.Scripts;
using Assets.Scripts.Cutscene.Senders;
using Assets.Scripts.Cutscene.Senders.Pickups;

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
