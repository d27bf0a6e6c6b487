/*
 * Runs the level-complete window. OnOpen reads a LevelFinishData and the finished level number
 * from its parameters, fills the level label, coin reward and tournament panel, and sets the HUD
 * coin counter back by the reward. Once the window is open, a fade plays. Then the tournament
 * panel animates and up to ten coin sprites fly along parabolic paths to the HUD, each raising the
 * HUD counter as it lands. Each coin sequence is kept in a list so that Continue or Escape can
 * complete them at once before the window closes and the level flow resumes.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using Match3Engine;
using TMPro;
using UI.Window;
using UnityEngine;
using UnityEngine.Events;


namespace UI.Window
{
    public class CompleteLevelDialog : BaseDialog
    {
        [SerializeField] private GameObject _complexityStarElement;

        public TMP_Text LevelText
        {
            // Write-only alias: assigning through LevelText replaces the LevelNum reference, and
            // there is no getter.
            set => this.LevelNum = value;
        }

        public TMP_Text LevelNum;

        public TMP_Text CoinsCount;

        public RectTransform CoinPoint;
        public RectTransform CoinPrefab;
        public GameObject ShareButton;

        /// <summary>
        /// Coin reward of the current level, copied from LevelFinishData.coins in SetTextIntoData
        /// and read by the coin-flight code.
        /// </summary>
        private int _coinsCount;

        public GameObject infinityIcon;

        private bool _stopAllAnimations;
        
        [SerializeField] private CanvasGroup _group4;
        [SerializeField] private ParticleSystem _group4Particle;

        [SerializeField] private AnimationCurve _curve1;
        [SerializeField] private AnimationCurve _curve2;

        private WindowEventPart _windowEventPart;
        
        [SerializeField] private UIM3TournamentPanel _m3TournamentPanel;

        protected override void OnOpen(params object[] param)
        {
            // If the tutorial animation dialog is open, it is closed first so it does not overlap
            // this window.
            var match3Window = ManagerLocator.Get<IDialogManager>().GetDialogByName<BaseDialog>("Match3FUEAnimationDialog");
            if (match3Window != null)
            {
                match3Window.Close();
            }
            
            Event.OnCreateWindow.Invoke();

            // Holds the special-event window opened alongside this one, if any. Close closes it,
            // and whether it is null changes the second ShowAlice argument below.
            _windowEventPart = MonoSingleton<GameController>.Instance.SpecialEvents
                .TryShowSpecialEventWindow(new UISpecialEventParams
                {
                    invokerKey = nameId,
                    changed = true
                });

            _stopAllAnimations = false;

            ManagerLocator.Get<IDialogManager>().GetStaticDialog<HUDController>("HUDController").HideHUD();
            ManagerLocator.Get<IDialogManager>().GetStaticDialog<HUDController>("HUDController").ShowInventory();
            ManagerLocator.Get<IDialogManager>().GetStaticDialog<HUDController>("HUDController").ShowAlice(true, _windowEventPart != null);
            ManagerLocator.Get<IDialogManager>().GetStaticDialog<HUDController>("HUDController").DisableButtons();
            
            // The match-3 level number is 1-based here, so the complexity lookup passes level - 1.
            // A complexity above zero shows the star element; zero or less hides it.
            var level = (int) MonoSingleton<GameController>.Instance.CurrentMatch3Getter.GetMatch3Level();
            var complexity = MonoSingleton<Match3Engine.LevelLoadController>.Instance.GetLevelСomplexity(level - 1);
            if (complexity > 0)
            {
                _complexityStarElement.SetActive(0 < complexity);
            }
            else
            {
                _complexityStarElement.SetActive(false);
            }

            // Callers must pass the LevelFinishData first and the finished level number second; a
            // different type or a missing entry makes these casts throw.
            var lfd = (LevelFinishData) param[0];
            var finishedLevelNumber = (int) param[1];
            
            SetData(lfd, finishedLevelNumber);
            // The same data goes to the tournament panel, which stores the tournament points and
            // the previous scores it will count up from.
            GetM3TournamentPanel().SetData(lfd, finishedLevelNumber);
            
            // Called at the end of OnOpen so the sound, key setup and finish animations start only
            // after both SetData calls have filled the labels.
            OnWindowStateChanged();
        }

        /// <summary>
        /// Every coin sequence created by DoSomeAnimate. ButtonContinueAction completes these and
        /// then clears the list.
        /// </summary>
        private List<Sequence> _startedTweens = new List<Sequence>();
        
        void CompleteTweeners(Tween tween)
        {
            // Complete jumps a tween to its end, which also runs its end callbacks.
            if (tween != null && tween.target != null) tween.Complete();
        }

        void CompleteSequence(Sequence sequence)
        {
            if (sequence != null)
            {
                sequence.Kill();
                sequence = null;
            }
        }

        /// <summary>
        /// These fields are overwritten for each coin, so after DoSomeAnimate they refer only to
        /// the last coin's tweens, and CleanTweeners acts on those.
        /// </summary>
        private Tween tween2;
        private Tween tween2_1;
        private Tween tween2_2;
        private Sequence mySequence;
        private Sequence scaleSeq;


        private void CleanTweeners()
        {
            CompleteTweeners(tween2);
            CompleteTweeners(tween2_1);
            CompleteTweeners(tween2_2);

            CompleteSequence(mySequence);
            CompleteSequence(scaleSeq);
        }        
        
        /// <summary>
        /// Closes the base dialog, then any companion special-event window, then completes or kills
        /// the last coin tweens.
        /// </summary>
        public override void Close()
        {
            base.Close();
            
            if (_windowEventPart != null)
            {
                _windowEventPart.CloseWindow();
                _windowEventPart = null;
            }

            CleanTweeners();
        }

        private void OnDestroy()
        {
            CleanTweeners();
        }

        /// <summary>
        /// Escape behaves like Continue, so coin animations are completed and the level flow
        /// resumes rather than the window just closing.
        /// </summary>
        public override void TryCloseWindowByEscapeButton()
        {
            ButtonContinueAction();
        }

        public override void OnWindowStateChanged()
        {
            base.OnWindowStateChanged();

            if (IsOpened)
            {
                if (MonoSingleton<AudioManager>.HasInstance)
                    MonoSingleton<AudioManager>.Instance.PlayDefaultUISound(AudioClipType.GirlWin);
                
                // ComponentsFroFly must have an entry whose Type equals the current match-3 type.
                // List.Find returns null otherwise, and reading Element would then throw.
                var match3Type = MonoSingleton<GameController>.Instance.Match3ManagerGetter.GetMatch3Type();
                var findElement = ComponentsFroFly.Find(x => x.Type == match3Type);
                var targetToFly = findElement.Element;
                
                if (targetToFly != null)
                {
                    // A non-null Element is handed to InitKey before the finish animations start.
                    MonoSingleton<GameController>.Instance.CurrentMatch3Getter.InitKey(targetToFly);
                }                
                PlayFinishComponents();
            }
        }

        private void PlayFinishComponents()
        {
            // The group fades in over 0.5 s. Only then do the tournament panel and the coins
            // start, unless Continue has set _stopAllAnimations in the meantime.
            _group4Particle.Play();
            _group4
                .DOFade(1.0f, 0.5f)
                .OnComplete(() =>
                {
                    if (!_stopAllAnimations)
                    {
                        // closeAfterAnims is false, so the tournament panel stays visible after
                        // its count-up.
                        _m3TournamentPanel.ShowPanel(false, true);
                        PlyFlyCoins();                        
                    }
                });
        }

        public void PlyFlyCoins()
        {
            // At most ten coin sprites fly whatever the reward; the HUD counter is stepped so the
            // last coin lands on the full reward.
            var flyCount = 10;
            
            // With min and value both _coinsCount, this only caps at flyCount. A reward of 25
            // gives 10 coins and 3 gives 3; a reward of 0 or less runs the loop zero times.
            var maxSpawnedCount = Mathf.Clamp(_coinsCount, _coinsCount, flyCount);
            var rootForCoins = ManagerLocator.Get<IDialogManager>().GetStaticDialog<HUDController>("HUDController").AnimController.GetComponent<RectTransform>();

            // Coin balance before the reward, taken from a currency store that already includes
            // it. Each coin adds its running share on top of this.
            var countCoinsPrev = MonoSingleton<GameController>.Instance.CurrencyGetter.GetCurrency(CrossCurrency.Coins) - _coinsCount;
            var timeOfCoinsAnim = 0f;

            timeOfCoinsAnim = DoSomeAnimate(flyCount, maxSpawnedCount, rootForCoins, countCoinsPrev, timeOfCoinsAnim);
            
            // Same lookup as in OnWindowStateChanged. Here the entry's Component, if set, receives
            // the coin animation length through InitCurrency.
            var recordForPoints = ComponentsFroFly.Find(x => x.Type == MonoSingleton<GameController>.Instance.Match3ManagerGetter.GetMatch3Type());
            var targetToFly = recordForPoints.Component;
            
            if (targetToFly == null)
            {
                return;            
            }

            MonoSingleton<GameController>.Instance.CurrentMatch3Getter.InitCurrency(timeOfCoinsAnim, targetToFly);
        }

        /// <summary>
        /// Spawns maxSpawnedCount coins at CoinPoint, each in its own sequence. A coin stays hidden
        /// until its 0.8 s parabolic flight begins, pulses to 1.2x scale and back, then is
        /// destroyed as it sets the HUD counter. Returns the duration of the last sequence built.
        /// </summary>
        private float DoSomeAnimate(int flyCount, int maxSpawnedCount, RectTransform rootForCoins, int prevValue, float timeOfCoinsAnim)
        {
            for (var i = 0; i < maxSpawnedCount; i++)
            {
                var coinTr = Instantiate(CoinPrefab, rootForCoins, false);
                coinTr.position = CoinPoint.position;
                // Kept inactive until its flight tween starts, so delayed coins do not sit visible
                // at the spawn point.
                coinTr.gameObject.SetActive(false);
                mySequence = DOTween.Sequence();
                
                // z is zeroed so the flight path stays in the canvas plane.
                var towardDestPoint = ManagerLocator.Get<IDialogManager>().GetStaticDialog<HUDController>("HUDController").CoinsDestPoint.position;
                towardDestPoint.z = 0;
                
                tween2 = TweenerUtils.MoveByParabolic3Points(coinTr.gameObject, coinTr.position,
                        towardDestPoint, 0.8f, PathType.CatmullRom, PathMode.Full3D, 30f)
                        .SetEase(_curve2)
                        .OnStart(() =>
                        {
                            coinTr.gameObject.SetActive(true);
                            MonoSingleton<AudioAssistant>.Instance.Shot("CoinsAdd");
                        });

                scaleSeq = DOTween.Sequence();
                // Both scale tweens read localScale now, before any scaling, so the pulse returns
                // to the prefab's original size.
                tween2_1 = coinTr.DOScale(coinTr.localScale * 1.2f, 0.4f);
                tween2_2 = coinTr.DOScale(coinTr.localScale, 0.4f);

                scaleSeq.Append(tween2_1);
                scaleSeq.Append(tween2_2);

                // Coins start 0.05 s apart, so the tenth coin waits 0.45 s.
                mySequence.SetDelay(i / 20f);
                // value is how many coins each flying coin stands for: the reward divided by ten
                // when the reward is larger than ten, otherwise one per coin.
                var value = 0f;
                if (_coinsCount < 0)
                {
                    value = 1f;
                }
                else if (_coinsCount > flyCount)
                {
                    value = _coinsCount / (float)flyCount;
                }
                else
                {
                    value = _coinsCount <= 0 ? 0 : 1;
                }

                // Rounded running total when coin i lands. With a reward of 25, value is 2.5, so
                // coin 4 (i = 3) shows prev + 10 and coin 10 shows prev + 25.
                var newValue = Mathf.RoundToInt(value * (i + 1));

                mySequence
                    .Append(tween2)
                    .Join(scaleSeq)
                    .AppendCallback(() =>
                    {
                        // The callback captures this coin's own newValue, so each coin sets the
                        // total for its own index whenever it finishes.
                        Destroy(coinTr.gameObject);
                        ManagerLocator.Get<IDialogManager>().GetStaticDialog<HUDController>("HUDController").coinsCountTextElement.text = (prevValue + newValue).ToString();
                    });

                // Mathf.Max with one argument returns it unchanged, so this ends as the last
                // sequence's duration.
                timeOfCoinsAnim = Mathf.Max(mySequence.Duration());
                // Setting the coin as target gives ButtonContinueAction's target check something
                // to find before it completes the sequence.
                mySequence.SetTarget(coinTr);

                _startedTweens.Add(mySequence);
            }

            return timeOfCoinsAnim;
        }


        /// <summary>
        /// Once a social post is shared, the share button is hidden; other UI events are ignored.
        /// </summary>
        public override void ReceiveUIEvents(UIEventsArgs args)
        {
            switch (args.eventType)
            {
                case UIEventType.SocialPostShared:
                    ShareButton.SetActive(false);
                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// Entries pair match-3 types with a key target and a coin-currency target; both flight
        /// setups look them up by the current type.
        /// </summary>
        public List<EntityForDraw> ComponentsFroFly;

        public void SetData(LevelFinishData lfd, int finishedLevel)
        {
            // InitView is given the infinity icon and the level label to fill from lfd.levelNum.
            MonoSingleton<GameController>.Instance.CurrentMatch3Getter.InitView(infinityIcon, LevelNum, lfd.levelNum);
            
            SetTextIntoData(lfd);
        }


        private void SetTextIntoData(LevelFinishData lfd)
        {
            // The HUD starts at balance minus reward: a balance of 140 with 25 earned shows 115,
            // and the flying coins count it back up to 140.
            ManagerLocator.Get<IDialogManager>().GetStaticDialog<HUDController>("HUDController").coinsCountTextElement.text = (MonoSingleton<GameController>.Instance.CurrencyGetter.GetCurrency(CrossCurrency.Coins) - lfd.coins).ToString();
            _coinsCount = lfd.coins;
            // The reward label shows a plus sign, for example "+ 25".
            CoinsCount.text = "+ " + lfd.coins;
        }

        public void ButtonContinueAction()
        {
            // Set first so a fade callback still pending from PlayFinishComponents does not start
            // the tournament panel or spawn coins after the window closes.
            _stopAllAnimations = true;

            // HUD counters are set to their final values before the tweens are completed.
            ManagerLocator.Get<IDialogManager>().GetStaticDialog<HUDController>("HUDController").LockUpdateProgress(false);
            ManagerLocator.Get<IDialogManager>().GetStaticDialog<HUDController>("HUDController").coinsCountTextElement.text = MonoSingleton<GameController>.Instance.CurrencyGetter.GetCurrency(CrossCurrency.Coins).ToString();
            ManagerLocator.Get<IDialogManager>().GetStaticDialog<HUDController>("HUDController").starsCounterTextElement.text = MonoSingleton<GameController>.Instance.GetStars().ToString();

            this.StopAllCoroutines();

            // Completing each sequence runs its end callback, which destroys the coin and writes
            // its running total. The last coin's total, balance before reward plus reward, ends on
            // the HUD.
            foreach (var tween in _startedTweens)
            {
                if (tween != null && tween.target != null) tween.Complete();
            }

            _startedTweens.Clear();
            // Close runs CleanTweeners and closes any special-event window; FinishInitLevel is
            // called only after that.
            Close();
            MonoSingleton<GameController>.Instance.CurrentMatch3Getter.FinishInitLevel();
        }

        public UIM3TournamentPanel GetM3TournamentPanel()
        {
            return _m3TournamentPanel;
        }

        public Events Event;
    }

    /// <summary>
    /// Pairs a match-3 type with the objects its finish animations fly to.
    /// </summary>
    [Serializable]
    public class EntityForDraw
    {
        public Match3Type Type;
        public GameObject Element;
        public SpaunSettings Component;
    }

    /// <summary>
    /// Events set in the Inspector; OnCreateWindow fires at the start of OnOpen.
    /// </summary>
    [Serializable]
    public class Events
    {
        public UnityEvent OnCreateWindow;
        public UnityEvent OnOpenWindow;
    }
}
