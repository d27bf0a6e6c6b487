using Match3Engine;
using TMPro;
using UnityEngine;

/// <summary>The HUD's level progress: the moves left (the seconds left on a timed level) and the
/// tournament points.</summary>
public class UIMatch3ProgressPanel : MonoBehaviour
{
    public TMP_Text MovesCountLabel;
    public TMP_Text TournamentPoints;

    private void Update()
    {
        if (SessionAssistant.logic)
            MovesCountLabel.text = SessionAssistant.logic.Timed
                ? Mathf.CeilToInt(SessionAssistant.logic.TimeLeft).ToString()
                : SessionAssistant.logic.MovesCount.ToString();
    }

    public void SetTPointsCount(int count)
    {
        TournamentPoints.text = count.ToString();
    }
}
