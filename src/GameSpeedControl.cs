    /*
     * A cheat panel that exists only when the general settings enable CheatMode. It lets a tester
     * change game speed, frame rate, stored coins, stars, levels, quests, events, hearts timers,
     * the device id and the daily bonus, and it can trigger share dialogs, emulated pushes and a
     * full save reset. Start binds every control to its handler once. OnEnable refills the quest
     * and level-type dropdowns each time the panel is shown, and those dropdowns write into the
     * input fields that the apply buttons later read. Most handlers check CheatMode again before
     * writing anything to storage or settings.
     */
    using System;
    using System.Collections.Generic;
    using System.IO;

    using Assets.Scripts.Core;
    using Assets.Scripts.Cutscene;
    using Assets.Scripts.Quests;
    using Assets.Scripts.Server;

    using Match3Engine;

    using TMPro;

    using UnityEngine;
    using UnityEngine.UI;

    public class GameSpeedControl : MonoBehaviour
    {
        #region Additional GUI Элементы

        /// <summary>
        /// Each FPS toggle applies its mode only when it turns on; turning one off changes nothing.
        /// </summary>
        [Header("FPS")]
        public Toggle highFpsToggle;
        public Toggle mediumFpsToggle;
        public Toggle lowFpsToggle;

        /// <summary>
        /// Read by OnValueChange, which scales and clamps the value into Time.timeScale.
        /// </summary>
        [Space(10)] public Slider slider;

        public Text sliderT;


        public TMP_InputField CoinsInput;

        public TMP_InputField LotIdInput;

        public TMP_InputField LabradorInput;

        public TMP_InputField DragThresholdInput;

        public Button btnApplyAddCoins;

        public Button btnApplyAddHeartsTime;

        public Button btnApplyFrendies;

        public Button btnApplyCurrency;

        public Button btnApplyGoToQuest;

        public Button removeFriendsButton;

        public Button UnlockLotButton;

        public Button LabradorButton;

        public Button DragThresholdButton;

        public Button SetLevel;


        /// <summary>
        /// These toggles mirror flags in the general and game settings; Start copies the flags into
        /// them before any listener is attached.
        /// </summary>
        public Toggle localBonusSystem;

        public Toggle M3ForceFinishDCToggle;

        public Toggle includeEventsQuests;

        public Toggle disableFUEToggle;

        public Toggle fromZeroToggle;

        public Dropdown questsDropdown;

        public Dropdown TypeLevels;

        public TMP_Dropdown ChestForFreeSpin;

        /// <summary>
        /// Chooses the unit of heartsInput through ChangeAddHeartsCoef: on means minutes, off means
        /// hours.
        /// </summary>
        public Toggle addHeartsInMin;

        /// <summary>
        /// When on, SetMatch3Level reloads the garden scene after storing the new level.
        /// </summary>
        public Toggle loadGardenScene;


        public TMP_InputField KeysInput;

        public TMP_InputField heartsInput;

        public TMP_InputField frendiesInput;

        public TMP_InputField currenncyInput;

        public TMP_InputField goToQuestInput;

        /// <summary>
        /// Holds the Match3Type name picked in TypeLevels; SetLevelForGame compares it with the
        /// enum names to choose a handler.
        /// </summary>
        public Text CurrentTypeForLevel;

        public TMP_InputField CurrentLevel;


        public TMP_InputField newUserIdInput;

        public Button btnApplyAddKeys;

        public Button btnTestResetGame;

        public Button btnNewUserId;

        public Button FreeSpinButton;

        public TMP_InputField rouletteCheatInput;
        public Button rouletteCheatButton;

        /// <summary>
        /// An optional value; when filled it is sent as "reward_token" in the emulated push data.
        /// </summary>
        public TMP_InputField pnEmulateInput;
        public Button pnEmulate;

        public Button clearFUE;
        #endregion

        /// <summary>
        /// На сколько мы умножаем секунды на сколько мы умножаем секунды при добавлении ресурса "Сердечки"
        /// (60 секунд для минут,3600 секунд для часов)
        /// </summary>
        private int _coef;

        /// <summary>
        /// The slider value is multiplied by _speedCoef and clamped to the range _min.._max, so
        /// time scale stays between 0.5 and 10.
        /// </summary>
        private float _speedCoef = 1;
        private float _min = 0.5f;
        private float _max = 10;


        [Space(10)] public Button btnTestShare;

        public TMP_Dropdown shareTypeDropdown;

        /// <summary>
        /// Keys double as the dropdown labels, so the label of the selected option finds its
        /// action.
        /// </summary>
        private Dictionary<string, Action> sharetypeDropdownCallbacks;

        /// <summary>
        /// Unity runs OnEnable before Start, so when CheatMode is off, SetActive(false) here also
        /// runs OnDisable, which puts the canvas back on the MainUI layer.
        /// </summary>
        private void Start()
        {
            if (!ResourceManager.GetGeneralSettings().CheatMode)
            {
                gameObject.SetActive(false);
                return;
            }

            // Toggle values are set before the listeners are added further down, so these
            // assignments don't call EnableFUE or the other handlers.
            disableFUEToggle.isOn = ResourceManager.GetGeneralSettings().disableGardenSceneFUE;

            localBonusSystem.isOn = ResourceManager.GetGameSettings().activateLocalBonusSystem;

            M3ForceFinishDCToggle.isOn = ResourceManager.GetGeneralSettings().m3ForceFinishDC;

            disableFUEToggle.isOn = ResourceManager.GetGeneralSettings().disableGardenSceneFUE;

            slider.onValueChanged.AddListener(_ => { OnValueChange(); });

            SetLevel.onClick.AddListener(SetLevelForGame);

            btnApplyAddCoins.onClick.AddListener(SetCoins);

            LabradorButton.onClick.AddListener(OnLabradorButtonClick);

            DragThresholdButton.onClick.AddListener(OnDragThresholdButtonClick);

            btnApplyAddKeys.onClick.AddListener(SetKeys);

            M3ForceFinishDCToggle.onValueChanged.AddListener(EnableForceFinishButtonDC);

            disableFUEToggle.onValueChanged.AddListener(EnableFUE);

            localBonusSystem.onValueChanged.AddListener(EnableLocalBonusSystem);

            btnApplyAddHeartsTime.onClick.AddListener(AddTimeForNotLoseHearts);

            btnApplyFrendies.onClick.AddListener(AddFrendies);

            btnApplyCurrency.onClick.AddListener(AddCurrency);

            btnApplyGoToQuest.onClick.AddListener(GoToQuest);

            rouletteCheatButton.onClick.AddListener(EnterCheatCode);

            pnEmulate.onClick.AddListener(EmulatePN);

            clearFUE.onClick.AddListener(ClearFUE);

            btnTestResetGame.onClick.AddListener(StartGameFromZero);

            addHeartsInMin.onValueChanged.AddListener(ChangeAddHeartsCoef);

            // Starts the hearts unit as minutes by calling the handler directly; it does not read
            // addHeartsInMin.isOn.
            ChangeAddHeartsCoef(true);

            questsDropdown.onValueChanged.AddListener(SelectQuest);

            TypeLevels.onValueChanged.AddListener(SetCurrentTypeLevel);

            includeEventsQuests.onValueChanged.AddListener(SetQuestsToDropBox);

            btnNewUserId.onClick.AddListener(OnNewUserId);
            
            // Optional controls may be left unassigned in the scene, so each one is bound only if
            // present.
            if(removeFriendsButton != null)
                removeFriendsButton.onClick.AddListener(RemoveFriends);

            if (highFpsToggle != null)
            {
                highFpsToggle.onValueChanged.AddListener((isOn) =>
                {
                    if (isOn)
                        AppUtils.SetFPSMode(FPSMode.High);
                });
            }

            if (mediumFpsToggle != null)
            {
                mediumFpsToggle.onValueChanged.AddListener((isOn) =>
                {
                    if (isOn)
                        AppUtils.SetFPSMode(FPSMode.Medium);
                });
            }

            if (lowFpsToggle != null)
            {
                lowFpsToggle.onValueChanged.AddListener((isOn) =>
                {
                    if (isOn)
                        AppUtils.SetFPSMode(FPSMode.Low);
                });
            }

            if (UnlockLotButton != null && LotIdInput != null)
            {
                UnlockLotButton.onClick.AddListener(() =>
                {
                    GameController.Instance.MyShop.UnlockLotComplete(LotIdInput.text);
                });
            }

            if (FreeSpinButton != null)
            {
                FreeSpinButton.onClick.AddListener(() =>
                {
                    // Dropdown indices start at 0 and chest names start at 1, so option index 2
                    // gives "r3".
                    var chestForFreeSpin = ChestForFreeSpin.value + 1;

                    var chestName = "r" + chestForFreeSpin;

                    GameController.Instance.Roulette.AddFreeSpin(chestName);
                });
            }

            if (shareTypeDropdown != null)
            {
                sharetypeDropdownCallbacks = new Dictionary<string, Action>
                {
                    {"invite",()=>
                    {
                        ManagerLocator.Get<IDialogManager>().Open<BaseDialog>("InvitationDialog");
                    } },
                    {"location",()=>
                    {
                        // Picks one of the two zones at random; Random.Range with int bounds
                        // excludes the upper bound, so the index is 0 or 1.
                        string[] allZones = new string[] { "training", "chapter2" };

                        OpenShareLocationWindow(allZones[UnityEngine.Random.Range(0, allZones.Length)]);
                    } },
                    {"level",LevelShare}
                };

                // Options follow the dictionary's enumeration order, and the click handler
                // captures optionDatas, so the selected index maps back to the same key.
                shareTypeDropdown.ClearOptions();
                List<TMP_Dropdown.OptionData> optionDatas = new List<TMP_Dropdown.OptionData>();
                foreach (var callback in sharetypeDropdownCallbacks)
                {
                    optionDatas.Add(new TMP_Dropdown.OptionData(callback.Key));
                }
                shareTypeDropdown.AddOptions(optionDatas);

                btnTestShare.onClick.AddListener(() =>
                {
                    sharetypeDropdownCallbacks[optionDatas[shareTypeDropdown.value].text]();
                });
            }
        }

        private void RemoveFriends()
        {
            MonoSingleton<GameController>.Instance.Invite.RemoveAllFriendsConnections();
        }

        private void OnDragThresholdButtonClick()
        {
            // Convert.ToInt32 throws a FormatException on non-numeric text; empty text is skipped
            // before that.
            if (!IsCheatsEnable())
                return;

            if (!String.IsNullOrEmpty(DragThresholdInput.text))
            {
                AppUtils.UpdateDragThreshold(Convert.ToInt32(DragThresholdInput.text));
            }
        }

        private void OnLabradorButtonClick()
        {
            if (!IsCheatsEnable())
                return;

            if (!String.IsNullOrEmpty(LabradorInput.text))
            {
                // The break applies the progress to the first LineEventPart only; nothing happens
                // when there is none.
                foreach (var part in GameController.Instance.SpecialEvents.GetParts<LineEventPart>())
                {
                    part.SetupProgres(Convert.ToInt32(LabradorInput.text));
                    break;
                }
            }
        }

        /// <summary>
        /// Queues the dialog with OpenInQueue rather than opening it at once.
        /// </summary>
        public static void LevelShare()
        {
            ManagerLocator.Get<IDialogManager>().OpenInQueue<BaseDialog>("ShareMotivationDialog");
        }

        /// <summary>
        /// The mail is fetched by its id and opened with an empty result callback; SetData is
        /// called only when the opened popup is a chapter reward popup.
        /// </summary>
        public static void OpenShareLocationWindow(string chapterName)
        {
            string mailId = string.Format("{0}Reward", chapterName); // "chapter2Reward";

            Mail mail = GameController.Instance.MailSystem.GetMailById(mailId);

            UIBaseMailPopup popup = GameController.Instance.MailSystem.AddMailAndOpen(mail, (result) => { });

            UIChapterCompletedRewardPopup newPopup = popup as UIChapterCompletedRewardPopup;

            if(newPopup != null)
            {
                newPopup.SetData(chapterName);
            } 
        }    

        /// <summary>
        /// The keychain is cleared first, then the text of newUserIdInput is stored as a fake
        /// device id.
        /// </summary>
        private void OnNewUserId()
        {
            GlobalStorageController.Instance.LocalStorage.ClearKeyChain();
            GlobalStorageController.Instance.LocalStorage.SaveFakeDeviceId(newUserIdInput.text);
        }

        /// <summary>
        /// Refreshes both dropdowns on each show and moves the canvas to the Default sorting layer;
        /// OnDisable puts it back on MainUI.
        /// </summary>
        void OnEnable()
        {
            SetQuestsToDropBox(false);

            GetComponentInParent<Canvas>().sortingLayerName = "Default";

            SetTypeLevel();
        }

        void OnDisable()
        {
            GetComponentInParent<Canvas>().sortingLayerName = "MainUI";
        }

        /// <summary>
        /// With status false, the list holds non-event quests from AllQuests that are not Complete.
        /// With status true, it holds unfinished event quests from packs that have more than one
        /// quest. The first entry is then copied into goToQuestInput; an empty list leaves that
        /// field as it was.
        /// </summary>
        private void SetQuestsToDropBox(bool status)
        {
            List<string> questOptions = new List<string>();
            if (!status)
            {
                foreach (var quest in QuestSystem.Instance.AllQuests.Values)
                {
                    if (quest.EventsQuest || quest.Status == Quest.State.Complete)
                        continue;

                    questOptions.Add(quest.Id);
                }
            }
            else
            {
                foreach (var eventPack in QuestSystem.Instance.EventPacks.Values)
                {
                    if (eventPack.EventPackQuests.Count > 1)
                    {
                        foreach (var quest in eventPack.EventPackQuests.Values)
                        {
                            if (quest.EventsQuest && quest.Status != Quest.State.Complete)
                                questOptions.Add(quest.Id);
                        }
                    }
                }
            }

            questsDropdown.ClearOptions();
            questsDropdown.AddOptions(questOptions);
            if (questsDropdown.options.Count > 0)
            {
                SelectQuest(0);
            }
        }

        /// <summary>
        /// Copies the option label into goToQuestInput, where GoToQuest reads it.
        /// </summary>
        private void SelectQuest(int questPos)
        {
            var questId = questsDropdown.options[questPos].text;

            goToQuestInput.text = questId;
        }

        private void EnterCheatCode()
        {
            GameController.Instance.Roulette.SetCheatCode(rouletteCheatInput.text);
        }

        private void EmulatePN()
        {
            var extraData = new Dictionary<string, string>();
            // With an empty input the push is emulated with an empty data dictionary.
            if (!string.IsNullOrEmpty(pnEmulateInput.text))
            {
                extraData.Add("reward_token", pnEmulateInput.text);
            }

            RemoteNotifications.Instance.TestPushReceived(extraData);
        }

        /// <summary>
        /// Clears the scheduled FUE list in the save data and writes it to storage at once.
        /// </summary>
        private void ClearFUE()
        {
            StorageController.Instance.SavesData.ScheduledFUEs.Clear();
            StorageController.Instance.SaveAll();
        }

        /// <summary>
        /// Reads the setting on every call, so a change in CheatMode takes effect without
        /// restarting the panel.
        /// </summary>
        private bool IsCheatsEnable()
        {
            return ResourceManager.GetGeneralSettings().CheatMode;
        }

        private void SetMatch3Level()
        {
            if (!IsCheatsEnable())
                return;

            if (String.IsNullOrEmpty(CurrentLevel.text))
                return;

            var level = Convert.ToInt32(CurrentLevel.text);

            // Only levels within playableLevelsLimit reset the restricted-popup flag and send an
            // early level update. Every level is then stored, followed by level and tournament
            // updates.
            if (level <= ResourceManager.GetGameSettings().playableLevelsLimit)
            {
                GameController.Instance.IsRestrictedPopUpShownOneTime = false;
                UIMainController.Instance.NotifyActiveWindows(new UIEventsArgs
                {
                    eventType = UIEventType.Match3LevelUpdated,
                });
            }

            StorageController.Instance.Progress.Match3Level = level;

            UIMainController.Instance.NotifyActiveWindows(new UIEventsArgs
            {
                eventType = UIEventType.Match3LevelUpdated,
            });

            UIMainController.Instance.NotifyActiveWindows(new UIEventsArgs
            {
                eventType = UIEventType.TournamentUpdated,
            });

            // The scene load is started before GameController.Reset is called.
            if (loadGardenScene.isOn)
            {
                SceneLoader.Instance.LoadGardenScene();
                GameController.Instance.Reset();
            }
        }

        private void SetInfinityLevel()
        {
            if (!IsCheatsEnable())
                return;

            if (String.IsNullOrEmpty(CurrentLevel.text))
                return;

            var level = Convert.ToInt32(CurrentLevel.text);

            StorageController.Instance.Progress.InfM3Level = level;
        }

        /// <summary>
        /// Dispatches on the level type name. FUE and any unmatched name do nothing. The Default
        /// and Infinity paths check CheatMode inside; the Event path has no check of its own.
        /// </summary>
        private void SetLevelForGame()
        {
            if (!String.IsNullOrEmpty(CurrentTypeForLevel.text))
            {
                string type = CurrentTypeForLevel.text;

                if (type == Match3Type.Default.ToString())
                {
                    SetMatch3Level();
                }
                else if (type == Match3Type.Event.ToString())
                {
                    SetEventLevel(type);
                }
                else if (type == Match3Type.FUE.ToString())
                {
                    return;
                }
                else if (type == Match3Type.Infinity.ToString())
                {
                    SetInfinityLevel();
                }
            }
        }
        
        /// <summary>
        /// Runs for every RewardPart whose event item has a CurrencyPart. For each one it sets
        /// LasLevelGift, saves the level under that event's match3 type and promo type, and sets
        /// LevelLoadController.CurrentLevel. The text parameter is not read. int.Parse throws on
        /// empty or non-numeric text, but only when such a part exists.
        /// </summary>
        private void SetEventLevel(string text)
        {
            foreach (var part in GameController.Instance.SpecialEvents.GetParts<RewardPart>())
            {
                if (part.EventItem.GetPart<CurrencyPart>() != null)
                {
                    int level = int.Parse(CurrentLevel.text);
                    part.LasLevelGift = level;

                    LevelEventPart levelEventPart = part.EventItem.GetPart<LevelEventPart>();
                    AdditionalMatch3Data data = levelEventPart.match3Data;

                    StorageController.Instance.SavesData.Match3Block.SaveMatch3Data(data.type, data.promoType, level);
                    LevelLoadController.CurrentLevel = level;
                }
            }
        }

        /// <summary>
        /// Options come from the Match3Type names in declaration order, and the first one is
        /// selected so CurrentTypeForLevel is never empty after OnEnable.
        /// </summary>
        private void SetTypeLevel()
        {
            List<string> typeOptions = new List<string>();
            foreach (var type in Enum.GetValues(typeof(Match3Type)))
            {
                typeOptions.Add(type.ToString());
            }

            TypeLevels.ClearOptions();
            TypeLevels.AddOptions(typeOptions);
            if (TypeLevels.options.Count > 0)
            {
                SetCurrentTypeLevel(0);
            }
        }

        private void SetCurrentTypeLevel(int type)
        {
            var questId = TypeLevels.options[type].text;

            CurrentTypeForLevel.text = questId;
        }

        private void OnValueChange()
        {
            if (!IsCheatsEnable())
                return;

            // Example: a slider value of 3 gives a time scale of 3 and the label "3.00"; a value
            // of 0.1 is clamped up to 0.5.
            float pos = Mathf.Clamp(slider.value * _speedCoef, _min, _max);

            Time.timeScale = pos;

            sliderT.text = $"{pos:0.00}";
        }

        /// <summary>
        /// Replaces the stored coin count rather than adding to it, saves, notifies open windows
        /// with the new value, then clears the input.
        /// </summary>
        public void SetCoins()
        {
            if (!IsCheatsEnable())
                return;

            if (!String.IsNullOrEmpty(CoinsInput.text))
            {
                StorageController.Instance.Progress.Coins = Convert.ToInt32(CoinsInput.text);
                StorageController.Instance.SaveAll();
                UIMainController.Instance.NotifyActiveWindows(new UIEventsValueChangedArgs
                {
                    eventType = UIEventType.CoinsUpdated,
                    NewValue = Convert.ToInt32(CoinsInput.text)
                });
                CoinsInput.text = String.Empty;
            }
        }

        /// <summary>
        /// Same flow as SetCoins, but the value goes into Progress.Stars.
        /// </summary>
        public void SetKeys()
        {
            if(!IsCheatsEnable())
                return;

            if(!String.IsNullOrEmpty(KeysInput.text))
            {
                StorageController.Instance.Progress.Stars = Convert.ToInt32(KeysInput.text);
                StorageController.Instance.SaveAll();
                UIMainController.Instance.NotifyActiveWindows(new UIEventsValueChangedArgs
                {
                    eventType = UIEventType.StarsUpdated,
                    NewValue = Convert.ToInt32(KeysInput.text)
                });
                KeysInput.text = String.Empty;
            }
        }

        /// <summary>
        /// Passes the number and the seconds-per-unit factor. For example, 5 with the minutes unit
        /// passes 5 and SEC_IN_MINUTE.
        /// </summary>
        public void AddTimeForNotLoseHearts()
        {
            if(!IsCheatsEnable())
                return;

            if(!String.IsNullOrEmpty(heartsInput.text))
            {
                GameController.Instance.AddHoursNotLoseHearts(Convert.ToInt32(heartsInput.text), _coef);
                heartsInput.text = String.Empty;
            }
        }

        public void ChangeAddHeartsCoef(bool value)
        {
            _coef = value ? Constants.SEC_IN_MINUTE : Constants.SEC_IN_HOUR;
        }

        public void AddFrendies()
        {
            if(!IsCheatsEnable())
                return;

            if(!String.IsNullOrEmpty(frendiesInput.text))
            {
                GameController.Instance.CurrencyGetter.FindForFriendly().AddFrendies(Convert.ToInt32(frendiesInput.text));
                frendiesInput.text = String.Empty;                
            }
        }

        /// <summary>
        /// Adds the amount to the Christmas cross-currency and notifies the GameUI window directly
        /// instead of all active windows.
        /// </summary>
        public void AddCurrency()
        {
            if(!IsCheatsEnable())
                return;

            if(!String.IsNullOrEmpty(currenncyInput.text))
            {
                GameController.Instance.CurrencyGetter.AddCurrency(CrossCurrency.Christmas, Convert.ToInt32(currenncyInput.text));
                currenncyInput.text = String.Empty;
                var gameWindow = UIMainController.Instance.GetWindow<UIGameWindow>("GameUI");
                gameWindow.ReceiveUIEvents(new UIEventsArgs{eventType = UIEventType.Currency});
            }
        }

        public void GoToQuest()
        {
            if (!IsCheatsEnable())
                return;

            if (!String.IsNullOrEmpty(goToQuestInput.text))
            {
                // The quest is resolved from a partial name. When nothing matches, the method
                // returns and the input text is kept.
                var quest = QuestSystem.Instance.GetQuestFullNameByPart(goToQuestInput.text);
                if (quest == null)
                    return;

                GameController.Instance.GoToProgress(quest, includeEventsQuests.isOn);
                goToQuestInput.text = string.Empty;
            }
        }

        /// <summary>
        /// With CheatMode off, the flag is forced to false whatever the toggle says; the same rule
        /// applies in the next two handlers.
        /// </summary>
        public void EnableForceFinishButtonDC(bool value)
        {
            ResourceManager.GetGeneralSettings().m3ForceFinishDC = IsCheatsEnable() && value;
        }

        public void EnableLocalBonusSystem(bool value)
        {
            ResourceManager.GetGameSettings().activateLocalBonusSystem = IsCheatsEnable() && value;
            // Resets the daily bonus counter and its last-update time before asking the daily
            // bonus window to show.
            StorageController.Instance.Progress.DailyBonusCounter = 0;
            StorageController.Instance.Progress.LastTimeUpdatedDailyBonus = 0;

            GameController.Instance.DailyBonus.TryShowDailyBonusWindow();
        }

        public void EnableFUE(bool value)
        {
            ResourceManager.GetGeneralSettings().disableGardenSceneFUE = IsCheatsEnable() && value;
        }

        /// <summary>
        /// Wipes local progress and restarts in the garden scene. The order matters: settings and
        /// the server are prepared first, the name is read before the save files are deleted, the
        /// new save is written, and then the scene reloads. A callback restores the settings once
        /// the garden has loaded.
        /// </summary>
        private void StartGameFromZero()
        {
            // DebugMode is turned off for the reset and restored from this local value inside
            // OnGardenLoaded.
            var debugMode = ResourceManager.GetGeneralSettings().DebugMode;

            ResourceManager.GetGeneralSettings().DebugMode = false;

            // Skipping server saves and the Facebook logout happen only when a Server instance
            // exists.
            if (Server.HasInstance)
            {
                Server.Instance.IgnoreServerSave = true;
                SocialController.Instance.FriendsPlatform.FacebookLogout();
            }

            GameController.Instance.Invite.RemoveAllFriendsConnections();

            string inputKey = GameController.Instance.GetUserInput("name");

            DirectoryInfo folder = new DirectoryInfo(Application.persistentDataPath);

            // GetFiles without arguments lists only the top level of persistentDataPath, so only
            // files with these two names are deleted there.
            foreach (FileInfo file in folder.GetFiles())
            {
                if ("data.json".Equals(file.Name) || "settings.xml".Equals(file.Name))
                {
                    file.Delete();
                }
            }

            // A fresh save is built and passed through Fix. Unless fromZeroToggle is on, it is
            // seeded with 100000 coins, 500 stars and the saved name, or "Player" when the name is
            // empty.
            var savesData = new SavesData();

            savesData.Fix();

            if (!fromZeroToggle.isOn)
            {
                savesData.Progress.Coins = 100000;
                savesData.Progress.Stars = 500;
                savesData.SetUserInput("name", inputKey == string.Empty ? "Player" : inputKey);
            }

            GlobalStorageController.Instance.LocalStorage.SaveUserProgress(savesData);

            // Runs after the garden loads. It passes all stages unless starting from zero, centres
            // the camera, restores DebugMode and saves.
            GameController.Instance.OnGardenLoaded = () =>
            {
                if (!fromZeroToggle.isOn)
                    ActionManager.Instance.PassAllStagesImmediately();

                GameController.Instance.MoveCameraToMainCharacter();

                ResourceManager.GetGeneralSettings().DebugMode = debugMode;

                StorageController.Instance.SaveAll();
            };

            // Queued dialogs are dropped first, then the open ones are closed; the scene load and
            // reset run in the close callback.
            ManagerLocator.Get<IDialogManager>().ClearDialogsQueue();

            ManagerLocator.Get<IDialogManager>().CloseAllOpenedDialogs(() =>
            {
                SceneLoader.Instance.LoadGardenScene();
                GameController.Instance.Reset();
            });
        }
    }
