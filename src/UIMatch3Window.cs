/*
 * A match-3 play window that passes UI events on to the HUDController dialog, plays the win text,
 * and flies tournament points into a counter that counts up. The chain runs from
 * PlayTournamentPointsAnim to the fly-animation callback, then UpdateTournamentPointsCount, then
 * the CountTPoints coroutine. These share prevTPointsValue and addTPointsValue, which are reset on
 * open and on LevelEnd. When the player is ready for tournaments, a cat animation loops, and each
 * points animation restarts it.
 */
using System;
using System.Collections;
using System.Linq;
using DG.Tweening;
using DG.Tweening.Core;
using Match3Engine;
using Spine;
using Spine.Unity;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class UIMatch3Window : UIBaseWindow
{
    [SerializeField] private UIMatch3SettingsPanel _settingsPanel;
    [SerializeField] private CanvasGroup _winText;
    [SerializeField] private ParticleSystem _winTextParticle;
    [SerializeField] private GameObject _flyPointsPrefab;
    [SerializeField] private RectTransform _flyPointsEndRect;
    public RewardAnimController AnimController;
    [SerializeField] private float _animDuration = 1.5f;
    [SerializeField] private SkeletonGraphic catAnimController;
    [SerializeField] private GameObject catObj;
    [SpineAnimation, SerializeField] private string[] catAnims;
    /// <summary>
    /// Non-null while CountTPoints runs, which keeps a single counting coroutine alive.
    /// </summary>
    private Coroutine _cor;
    private Coroutine _corCat;
    /// <summary>
    /// prevTPointsValue is the total already shown; addTPointsValue is the amount still waiting to
    /// be counted.
    /// </summary>
    private int prevTPointsValue;
    private int addTPointsValue;

    public override void OpenWindow()
    {
        base.OpenWindow();
        // Cleared so that the first points of a new session start a fresh counting coroutine.
        _cor = null;
        ResetTPoints();
        bool isCatEnabled = MonoSingleton<GameController>.Instance.IsUserReadyForTournaments();
        catObj.SetActive(isCatEnabled);
        if (isCatEnabled)
        {
            _corCat = StartCoroutine(CatControl());    
        }
        // Looks up the HUD dialog by name and skips the refresh when it is null.
        if (ManagerLocator.Get<IDialogManager>().GetStaticDialog<HUDController>("HUDController") != null)
        {
            ManagerLocator.Get<IDialogManager>().GetStaticDialog<HUDController>("HUDController").RefreshBoosterButtons();
        }
    }

    public override void ReceiveUIEvents(UIEventsArgs args)
    {
        base.ReceiveUIEvents(args);
        switch (args.eventType)
        {
            case UIEventType.CoinsUpdated:
                ManagerLocator.Get<IDialogManager>().GetStaticDialog<HUDController>("HUDController").UpdateCoinsCount();
                break;
            case UIEventType.HeartsUpdated:
                ManagerLocator.Get<IDialogManager>().GetStaticDialog<HUDController>("HUDController").UpdateHeartsCount();
                break;
            case UIEventType.StarsUpdated:
                ManagerLocator.Get<IDialogManager>().GetStaticDialog<HUDController>("HUDController").UpdateStarsCount();
                break;
            case UIEventType.BoostersUpdated:
                ManagerLocator.Get<IDialogManager>().GetStaticDialog<HUDController>("HUDController").RefreshBoosterButtons();
                break;
            // Zeroes both counters so the next level counts from 0.
            case UIEventType.LevelEnd:
                ResetTPoints();
                break;
        }
    }
    
    /// <summary>
    /// Acts only while the HUD progress panel is shown. It quits the level through the event
    /// system, then closes through the settings panel if the pause button is interactable.
    /// </summary>
    public override void TryCloseWindowByEscapeButton()
    {
        var isShown = ManagerLocator.Get<IDialogManager>().GetStaticDialog<HUDController>("HUDController")
            .ProgressPanelTrans.isElementShown;
        if (!isShown)
            return;
        EventManager.Instance.Call<IMatch3TaskLogicHandler>(x => x.QuitLevel());
        if (ManagerLocator.Get<IDialogManager>().GetStaticDialog<HUDController>("HUDController") != null
            && ManagerLocator.Get<IDialogManager>()
                .GetStaticDialog<HUDController>("HUDController").PauseButton.interactable)
        {
            _settingsPanel.OnButtonCloseMatch3Click();
        }
    }

    public void ButInfoPress()
    {
        ManagerLocator.Get<IDialogManager>().OpenInQueue<BaseDialog>("Match3FUEAnimationDialog");
    }

    /// <summary>
    /// Fades the text in over _animDuration, holds it for showTime and fades it out, then reports
    /// false. Example: _animDuration 1.5 and showTime 2 report about 5 seconds after the call.
    /// </summary>
    public void ShowWinText(float showTime, Action<bool> isAnimRunning)
    {
        _winTextParticle.Play();
        MonoSingleton<AudioAssistant>.Instance.Shot("LevelComplete");
        _winText.DOFade(1f, _animDuration).OnComplete(() =>
        {
            _winText.DOFade(0f, _animDuration).SetDelay(showTime).OnComplete(() =>
            {
                isAnimRunning.Invoke(false);
            });
        });
    }

    public void PlayTournamentPointsAnim(int addCount, Vector3 startPos, FlyingElementAnimType flyingElementAnimType)
    {
        Vector2 scale = UIMainController.Instance.GetUICanvas().GetComponent<RectTransform>().localScale;

        UIFlyingAnimParams flyingParams = new UIFlyingAnimParams
        {
            startPoint = startPos,
            startWorldRect = _flyPointsPrefab.GetComponent<RectTransform>().GetWorldRect(scale),
            endPoint = _flyPointsEndRect.position,
            endWorldRect = _flyPointsEndRect.GetWorldRect(scale),
            callback = () => { UpdateTournamentPointsCount(addCount); },
            totalRewardCount = addCount,
            flyingAnimType = flyingElementAnimType,
            maxMoveDuration = 1.5f,
            ignoreBlocker = true
        };
        // The flying prefab shows the count during its flight, and the arrival callback adds that
        // count to the counter.
        _flyPointsPrefab.GetComponentInChildren<TextMeshProUGUI>().text = addCount.ToString();
        AnimController.PlayAnimation(flyingParams, _flyPointsPrefab);

        if (_corCat != null)
            StopCoroutine(_corCat);

        // Restarting puts the cat back at the start of its sequence, after the 1-second wait.
        _corCat = StartCoroutine(CatControl());
    }

    public void UpdateTournamentPointsCount(int count)
    {
        // Points that arrive during a run raise the target that the running loop reads, so they
        // join that run instead of starting another.
        addTPointsValue += count;
        if (_cor == null)
        {
            _cor = StartCoroutine(CountTPoints());
        }
    }

    private void ResetTPoints()
    {
        prevTPointsValue = 0;
        addTPointsValue = 0;
    }

    /// <summary>
    /// Example: prevTPointsValue 40 and addTPointsValue 30 move in steps of 5 every 0.05 seconds.
    /// The counter shows 45, 50 and so on up to 70, and prevTPointsValue becomes 70.
    /// </summary>
    private IEnumerator CountTPoints()
    {
        int added = 0;
        int addedStep = 5;
        int coef = 100;
        while (added < addTPointsValue)
        {
            // The step is 5 times (100 + remaining) / 100 in integer division, so it grows as the
            // remainder grows. With 250 remaining the step is 15, and with under 100 remaining it
            // is 5; it stops at the target.
            added = Mathf.Min(added + addedStep * ((coef + addTPointsValue - added) / coef), addTPointsValue);
            ManagerLocator.Get<IDialogManager>().GetStaticDialog<HUDController>("HUDController").ProgressPanel.SetTPointsCount(prevTPointsValue + added);
            yield return new WaitForSeconds(0.05f);
        }

        // On exit, added equals the target, so the shown total moves up by exactly the amount
        // counted.
        prevTPointsValue += added;
        addTPointsValue = 0;
        _cor = null;
    }

    /// <summary>
    /// Waits 1 second and plays the first animation, then loops forever with the last one. From the
    /// second pass on, it adds a random entry with an index from 2 to Length-2, since Random.Range
    /// excludes its upper bound. A pick of 6 or 7 plays 6 then 7 and continues before the counter
    /// check. Otherwise the counter goes back to 0 once it passes 5, giving one plain pass and then
    /// five passes with a random entry.
    /// </summary>
    private IEnumerator CatControl()
    {
        yield return new WaitForSeconds(1f);
        float animDuration = PlayCatAnim(catAnims[0]);
        yield return new WaitForSeconds(animDuration);
        int specActivate = 0;
        while (true)
        {
            /// baseIdle
            {
                int baseIdle = catAnims.Length - 1;
                float animDuration1 = PlayCatAnim(catAnims[baseIdle]);
                yield return new WaitForSeconds(animDuration1);
            }
            specActivate++;
            if (specActivate > 1)
            {
                int randIdle = Random.Range(2, catAnims.Length - 1);
                if (randIdle == 6 || randIdle == 7)
                {
                    float dur1 = PlayCatAnim(catAnims[6]);
                    yield return new WaitForSeconds(dur1);
                    float dur2 = PlayCatAnim(catAnims[7]);
                    yield return new WaitForSeconds(dur2);
                    continue;
                }
                else
                {
                    float duration = PlayCatAnim(catAnims[randIdle]);
                    yield return new WaitForSeconds(duration);
                }
            }
            if (specActivate > 5)
            {
                specActivate = 0;
            }
        }
    }

    /// <summary>
    /// Returns the animation's duration so callers can wait for it to finish. A name missing from
    /// the skeleton data plays nothing and returns a 1-second wait.
    /// </summary>
    private float PlayCatAnim(string animName, bool loop = false)
    {
        var anim = catAnimController.SkeletonData.FindAnimation(animName);
        if (anim != null)
        {
            catAnimController.AnimationState.SetAnimation(0, animName, loop);
            return anim.duration;
        }

        return 1f;
    }

    /// <summary>
    /// After the delay, writes tPoints into the text of the first target of the default fly
    /// animation and turns off the energy bar's X3 score. Nothing is scheduled when there are no
    /// sequences or the target is gone.
    /// </summary>
    public void ProcessX3TPoints(int tPoints, float delay)
    {
        var animSequences = AnimController.GetDefaultFlyAnim()
            .AllAnimSequencesSet;
        if (animSequences.Count > 0)
        {
            var target = (RectTransform)animSequences.First().First().target;
            if (target)
            {
                InvokeHelper.Invoke(() =>
                {
                    // The target is checked again because it may have been destroyed during the
                    // delay.
                    if (target && target.GetComponentInChildren<TextMeshProUGUI>())
                    {
                        target.GetComponentInChildren<TextMeshProUGUI>().text = tPoints.ToString();
                    }

                    ManagerLocator.Get<IDialogManager>().GetStaticDialog<HUDController>("HUDController").GetEnergyBar().SetX3Score(false);
                }, delay);
            }
        }
    }
}
