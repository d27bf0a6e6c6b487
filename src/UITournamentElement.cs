using M3Tournaments;
using TMPro;
using UnityEngine;

/// <summary>
/// The player's own line under a tournament's leaderboard: rank and score, or dashes when the
/// player has no entry.
/// </summary>
public class UITournamentElement : MonoBehaviour
{
    [SerializeField] private TMP_Text _rankTextElement;
    [SerializeField] private TMP_Text _scoreTextElement;

    public void SetUIItemData(M3TournamentLeaderboardDTO data, M3TournamentType type)
    {
        if (data == null)
        {
            ClearUIItemData(type);
            return;
        }

        _rankTextElement.text = data.rank.ToString();
        _scoreTextElement.text = data.score.ToString();
    }

    public void ClearUIItemData(M3TournamentType type)
    {
        _rankTextElement.text = "-";
        _scoreTextElement.text = "-";
    }
}
