using M3Tournaments;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One leaderboard row: rank, name, score and avatar of a tournament player.
/// </summary>
public class UIBaseLeaderboardElement : MonoBehaviour
{
    [SerializeField] protected TMP_Text _rankTextElement;
    [SerializeField] protected TMP_Text _nameTextElement;
    [SerializeField] protected TMP_Text _scoreTextElement;
    [SerializeField] protected Image _avatarImage;

    public virtual void SetUIItemData(M3TournamentLeaderboardDTO data, M3Tournament tournament)
    {
        _rankTextElement.text = data.rank.ToString();
        _nameTextElement.text = string.IsNullOrEmpty(data.name) ? Language.Get("PlayerNameDefault", "Common") : data.name;
        _scoreTextElement.text = data.score.ToString();

        if (_avatarImage != null)
        {
            _avatarImage.sprite = GetAvatar(data.aid);
        }
    }

    /// <summary>
    /// A built-in avatar by id, clamped to the ones there are; a missing or unreadable id is the
    /// first.
    /// </summary>
    protected static Sprite GetAvatar(string aid)
    {
        int id;
        int.TryParse(aid, out id);
        var avatars = ResourceManager.GetProfileSettings().AvatarImages;
        id = Mathf.Clamp(id, 0, avatars.Length - 1);
        return avatars[id].assetBundleSprite.GetSource();
    }
}
