/*
 * Shows day, week and month tournament progress on the level-complete window. SetData, called
 * before ShowPanel, records the tournament points earned, each tournament's score before them and
 * its current rank. It hides the panel instead when tournaments are off or the level is too low.
 * ShowPanel fades the panel in, pulses the three icons and starts a coroutine that counts the
 * points into each score while stepping the rank labels toward the new ranks. _canShowPos gates
 * every rank display; only SetData can set it, and disabling the object clears it.
 */
using DG.Tweening;
using Match3Engine;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using System.Timers;
using System.Collections;

public class UIM3TournamentPanel : MonoBehaviour
{
    public CanvasGroup tGroup;

    public RectTransform tour1Img;
    public RectTransform tour2Img;
    public RectTransform tour3Img;
    
    public ParticleSystem tour1Particle;
    public ParticleSystem tour2Particle;
    public ParticleSystem tour3Particle;
    
    public TMP_Text tPointsCount;
    
    public TMP_Text tour1Count;
    public TMP_Text tour2Count;
    public TMP_Text tour3Count;
    
    public TMP_Text tour1Pos;
    public TMP_Text tour2Pos;
    public TMP_Text tour3Pos;

    public GameObject partEffect;

    public RectTransform fueTransform;

    /// <summary>
    /// Tournament points from the finished level. This is the count-up target and also the dividend
    /// for rank stepping.
    /// </summary>
    private int _tPointsCount;

    /// <summary>
    /// Scores shown before the count-up, read in SetData.
    /// </summary>
    private int _prevtDayScore;
    private int _prevtWeekScore;
    private int _prevtMonthScore;
    
    /// <summary>
    /// Ranks shown so far. ShowPositions sets them and TPointsAnim moves them one place at a time.
    /// </summary>
    private int _prevDayPos;
    private int _prevWeekPos;
    private int _prevMonthPos;

    private bool _canShowPos;

    private void OnDisable()
    {
        // TPointsAnim can only keep or clear _canShowPos, so after a disable the ranks stay hidden
        // until SetData runs again.
        _canShowPos = false;
    }

    public void ShowPanel(bool closeAfterAnims = false, bool showFue = false)
    {
        // Nothing animates if SetData hid the panel.
        if (tGroup.gameObject.activeSelf)
        {
            tGroup.DOFade(1.0f, 0.5f).OnComplete(() =>
            {
                // Each icon grows to 1.2x over 0.5 s and shrinks back over another 0.5 s while its
                // particles play.
                tour1Img.DOScale(1.2f, 0.5f).OnComplete(()=>
                {
                    tour1Img.DOScale(1.0f, 0.5f);
                });
                tour1Particle.Play();
                
                tour2Img.DOScale(1.2f, 0.5f).OnComplete(()=>
                {
                    tour2Img.DOScale(1.0f, 0.5f);
                });
                tour2Particle.Play();
                
                tour3Img.DOScale(1.2f, 0.5f).OnComplete(()=>
                {
                    tour3Img.DOScale(1.0f, 0.5f);
                });
                tour3Particle.Play();
                
                // Started when the fade completes, so counting begins once the panel is fully
                // visible.
                StartCoroutine(TPointsAnim(closeAfterAnims));
                
                // The tutorial step is attempted only while the level-complete dialog is open.
                if (ManagerLocator.Get<IDialogManager>().GetDialogByName<BaseDialog>("CompleteLevelDialog") != null)
                {
                    MonoSingleton<GameController>.Instance.FUE.TryShowFUEConditionsByName("dc_level_completed", true);
                }
            });
        }
    }
    
        /// <summary>
        /// Every 0.02 s, adds points to the three score labels while the remaining-points label
        /// counts down. Each rank label moves one place per share of points and ends on the real
        /// rank.
        /// </summary>
        private IEnumerator TPointsAnim(bool closeWhenFinish)
    {
        var added = 0;
        var addedStep = 5;

        var actualTDay = MonoSingleton<GameController>.Instance.M3Tournaments.GetTournamentByType(M3Tournaments.M3TournamentType.Day);
        var actualTWeek = MonoSingleton<GameController>.Instance.M3Tournaments.GetTournamentByType(M3Tournaments.M3TournamentType.Week);
        var actualTMonth = MonoSingleton<GameController>.Instance.M3Tournaments.GetTournamentByType(M3Tournaments.M3TournamentType.Month);

        // Re-checked because the tournaments may have changed since SetData; this can only turn
        // rank display off.
        if (_canShowPos)
        {
            _canShowPos = actualTDay != null && actualTWeek != null && actualTMonth != null;
        }
        
        var dayCoef = 0;
        var weekCoef = 0;
        var monthCoef = 0;

        // Each coef is the points per one rank change, rounded toward zero to a multiple of 5 so
        // the count, which rises in multiples of 5, can land on it. With 100 points and the day
        // rank going from 10 to 6, coef is 100 / -4 = -25.
        if (_canShowPos)
        {
            if (actualTDay.Position != _prevDayPos)
            {
                dayCoef = _tPointsCount / (actualTDay.Position - _prevDayPos);
                var delta1 = dayCoef % addedStep;
                dayCoef -= delta1;
            }

            if (actualTWeek.Position != _prevWeekPos)
            {
                weekCoef = _tPointsCount / (actualTWeek.Position - _prevWeekPos);
                var delta2 = weekCoef % addedStep;
                weekCoef -= delta2;
            }

            if (actualTMonth.Position != _prevMonthPos)
            {
                monthCoef = _tPointsCount / (actualTMonth.Position - _prevMonthPos);
                var delta3 = monthCoef % addedStep;
                monthCoef -= delta3;
            }
        }

        const int coef = 100;

        while (added < _tPointsCount)
        {
            // The step is 5 × (1 + remaining / 100): 10 while 100 or more points remain, 5 below
            // that. With 100 points, added goes 10, 15, 20 and on to 100.
            added += addedStep * ((coef + _tPointsCount - added) / coef);

            tour1Count.text = (_prevtDayScore + added).ToString();
            tour2Count.text = (_prevtWeekScore + added).ToString();
            tour3Count.text = (_prevtMonthScore + added).ToString();

            tPointsCount.text = (_tPointsCount - added).ToString();


            if (_canShowPos)
            {
                // A rank moves one place toward the new rank each time added is a multiple of its
                // coef. In the example added hits 25, 50, 75 and 100, taking rank 10 to 6. Ranks
                // at 1 or below are not stepped, and a coef of zero, when the rank change exceeds
                // the points, skips stepping.
                if (_prevDayPos > 1 && dayCoef != 0 && added % dayCoef == 0)
                {
                    _prevDayPos += dayCoef > 0 ? 1 : -1;
                    tour1Pos.text = _prevDayPos.ToString();
                    PlayPartEffect(tour1Pos.transform);
                }

                if (_prevWeekPos > 1 && weekCoef != 0 && added % weekCoef == 0)
                {
                    _prevWeekPos += weekCoef > 0 ? 1 : -1;
                    tour2Pos.text = _prevWeekPos.ToString();
                    PlayPartEffect(tour2Pos.transform);
                }

                if (_prevMonthPos > 1 && monthCoef != 0 && added % monthCoef == 0)
                {
                    _prevMonthPos += monthCoef > 0 ? 1 : -1;
                    tour3Pos.text = _prevMonthPos.ToString();
                    PlayPartEffect(tour3Pos.transform);
                }
            }

            yield return new WaitForSeconds(0.02f);
        }

        // Afterwards the labels snap to the tournaments' actual ranks, whatever the stepping
        // reached.
        if (_canShowPos)
            ShowPositions(actualTDay, actualTWeek, actualTMonth);

        // The remaining-points label goes back to showing the total earned.
        tPointsCount.text = "+" + _tPointsCount;

        // With closeWhenFinish, the panel stays one second, then fades out over 0.5 s and
        // deactivates.
        if (closeWhenFinish)
        {
            if (tGroup.gameObject.activeSelf)
            {
                yield return new WaitForSeconds(1f);
                tGroup.DOFade(0, 0.5f).OnComplete(()=>
                {
                    tGroup.gameObject.SetActive(false);
                });       
            }
        }
    }
    
    public void SetData(LevelFinishData lfd, int finishedLevel)
    {
        // Alpha is reset so ShowPanel's fade starts from invisible.
        tGroup.alpha = 0;
        _tPointsCount = lfd.tPoints;
        tPointsCount.text = "+" + lfd.tPoints;

        MonoSingleton<ConnectionController>.Instance.HasInetConnection(false);
        // Ranks show "?" until tournament data replaces them.
        tour1Pos.text = "?";
        tour2Pos.text = "?";
        tour3Pos.text = "?";
        
        // The panel shows only when tournaments are enabled and the finished level reaches the
        // configured minimum. Otherwise it is hidden and an error is logged.
        if (!ResourceManager.GetTournamentSettings().disableTournaments && finishedLevel >= ResourceManager.GetTournamentSettings().minM3LevelForTournaments)
        {
            tGroup.gameObject.SetActive(true);
            
            _prevtDayScore = MonoSingleton<GameController>.Instance.M3Tournaments.GetActualScoreByType(M3Tournaments.M3TournamentType.Day);
            _prevtWeekScore = MonoSingleton<GameController>.Instance.M3Tournaments.GetActualScoreByType(M3Tournaments.M3TournamentType.Week);
            _prevtMonthScore = MonoSingleton<GameController>.Instance.M3Tournaments.GetActualScoreByType(M3Tournaments.M3TournamentType.Month);
        
            tour1Count.text = _prevtDayScore.ToString();
            tour2Count.text = _prevtWeekScore.ToString();
            tour3Count.text = _prevtMonthScore.ToString();
            
            var actualTDay = MonoSingleton<GameController>.Instance.M3Tournaments.GetTournamentByType(M3Tournaments.M3TournamentType.Day);
            var actualTWeek = MonoSingleton<GameController>.Instance.M3Tournaments.GetTournamentByType(M3Tournaments.M3TournamentType.Week);
            var actualTMonth = MonoSingleton<GameController>.Instance.M3Tournaments.GetTournamentByType(M3Tournaments.M3TournamentType.Month);
            
            // Ranks are shown only if all three tournaments exist.
            _canShowPos = actualTDay != null && actualTWeek != null && actualTMonth != null;

            if (_canShowPos)
                ShowPositions(actualTDay, actualTWeek, actualTMonth);

        }
        else
        {
            tGroup.gameObject.SetActive(false);
            Debug.LogError("Can't get tournaments!");
        }
    }

    // Shows each tournament's rank as it stands; a rank of zero or less shows "?".
    private void ShowPositions(M3Tournament day, M3Tournament week, M3Tournament month)
    {
        // Stored as the starting ranks that TPointsAnim steps from.
        _prevDayPos = day.Position;
        _prevWeekPos = week.Position;
        _prevMonthPos = month.Position;

        tour1Pos.text = _prevDayPos <= 0 ? "?" : _prevDayPos.ToString();
        tour2Pos.text = _prevWeekPos <= 0 ? "?" : _prevWeekPos.ToString();
        tour3Pos.text = _prevMonthPos <= 0 ? "?" : _prevMonthPos.ToString();
    }

    /// <summary>
    /// Spawns partEffect at the label and destroys it after its ParticleSystem's main duration, so
    /// the prefab must carry a ParticleSystem component.
    /// </summary>
    public void PlayPartEffect(Transform root)
    {
        var go = Instantiate(partEffect);
        go.transform.position = root.position;
        Destroy(go, go.GetComponent<ParticleSystem>().main.duration);
    }
}
