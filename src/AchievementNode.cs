using UnityEngine;

/// <summary>
/// An achievement of the achievements settings, with its ids on Google Play and Game Center; an
/// auto complete one is reported whenever the player signs in.
/// </summary>
public class AchievementNode : ScriptableObject, IAchievement
{
    [SerializeField] private string _googlePlayId;
    [SerializeField] private string _gameCenterId;
    [SerializeField] private bool _autoComplete;

    public string GooglePlayId
    {
        get { return _googlePlayId; }
    }

    public string GameCenterId
    {
        get { return _gameCenterId; }
    }

    public bool IsAutoComplete()
    {
        return _autoComplete;
    }
}
