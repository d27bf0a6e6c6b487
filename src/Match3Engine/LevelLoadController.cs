using System.Collections.Generic;
using System.IO;
using System.Text;
using Match3Engine.FUE;
using Match3Level;
using UnityEngine;

namespace Match3Engine
{
    /// <summary>
    /// Loads match-3 levels: the balance (Resources/Match3/LevelsBalance.xml: moves, coins and the
    /// level file of each level of a type and promo) and the level file itself
    /// (Resources/Match3/Levels/&lt;file&gt;.xml, a "root" with one "Level"), builds the board and
    /// starts the session. It also walks the levels of a level sequence.
    /// </summary>
    public class LevelLoadController : MonoSingleton<LevelLoadController>
    {
        private const string BalancePath = "Match3/LevelsBalance";
        private const string LevelsPath = "Match3/Levels/";
        private const int DefaultMoves = 20;

        public static Match3Type Match3Type { get; set; } = Match3Type.Default;
        public static string PromoType { get; set; }
        public static int CurrentLevel { get; set; } = 1;

        public GameObject match3GameObject;
        public Canvas HUDCanvas;

        [HideInInspector] public LevelBalance currLevelBalance;
        [HideInInspector] public FieldData currFieldData;

        public int CurrSequenceNum { get; set; }
        public int CurrSequenceLength { get; set; }

        private LevelsBalance _balance;

        public Match3LevelType Match3LevelType => new Match3LevelType { match3Type = Match3Type, key = PromoType };

        /// <summary>Made once by the game and kept across scene loads, with the board under it; its
        /// audio assistant preloads the level's sounds.</summary>
        protected override void Init()
        {
            DontDestroyOnLoad(gameObject);
            match3GameObject.GetComponentInChildren<AudioAssistant>(true).LoadSouds();
        }

        /// <summary>Back to the plain levels after an event's levels.</summary>
        public static void DisableEvent()
        {
            Match3Type = Match3Type.Default;
            PromoType = null;
        }

        private static T ReadXml<T>(string resourcePath)
        {
            return ReadXml<T>(Resources.Load<TextAsset>(resourcePath));
        }

        private static T ReadXml<T>(TextAsset asset)
        {
            if (!asset)
                return default;
            return new LevelLoaderXML(new MemoryStream(Encoding.UTF8.GetBytes(asset.text))).Load<T>();
        }

        public LevelBalance GetLevelBalance(int level)
        {
            if (_balance == null)
                _balance = ReadXml<LevelsBalance>(BalancePath);
            var group = _balance?.groups == null ? null : System.Array.Find(_balance.groups, g => g.type == Match3Type && (g.promoType ?? "") == (PromoType ?? ""));
            return group != null && level >= 1 && level <= group.levels.Length ? group.levels[level - 1] : null;
        }

        /// <summary>The level's field, or null when the level does not exist; a player in an A/B group
        /// gets the group's variant of a plain level where the group names one.</summary>
        public FieldData GetFieldData(int level)
        {
            var balance = GetLevelBalance(level);
            if (balance == null)
                return null;
            var abLevel = Match3Type == Match3Type.Default && GameController.HasInstance ? GameController.Instance.AB?.GetABLevelData(level)?.LevelAsset.level : null;
            return (abLevel ? ReadXml<LevelData>(abLevel) : ReadXml<LevelData>(LevelsPath + balance.levelId))?.levelData;
        }

        public int GetLevelСomplexity(int level)
        {
            var fd = GetFieldData(level);
            return fd != null ? fd.complexity : 0;
        }

        /// <summary>The level's goals: goal id to the count needed.</summary>
        public Dictionary<int, int> GetLevelTasks(int level)
        {
            var fd = GetFieldData(level);
            if (fd == null)
                return null;

            var tasks = new Dictionary<int, int>();
            void Add(int id, Goal goal)
            {
                if (goal != null)
                    tasks[id] = goal.count;
            }

            Add(56, fd.umbrellaGoal);
            Add(57, fd.cellphoneGoal);
            Add(50, fd.snailGoal);
            Add(52, fd.turtleGoal);
            if (fd.lizardSettings != null)
                tasks[15] = fd.lizardSettings.squidLevelTarget;
            if (fd.jam != null)
                tasks[8] = fd.jam.total;
            foreach (var goal in new[] { fd.starGoal1, fd.starGoal2, fd.goal1, fd.goal2 })
                Add(goal?.colorId ?? 0, goal);
            return tasks;
        }

        public Dictionary<int, int> GetCurrLevelTasks()
        {
            return GetLevelTasks(CurrentLevel);
        }

        /// <summary>
        /// Builds the level's board and starts play, with the level's tutorial (FUESettings) over it
        /// unless tutorials are off. Progress keeps no record of tutorials seen: a passed level (below
        /// the type's current one) shows its tutorial again only when the mechanic plays always.
        /// </summary>
        public void LoadLevel(int level)
        {
            var fd = GetFieldData(level);
            if (fd == null)
            {
                Debug.LogError("[LevelLoadController] No match-3 level " + level);
                return;
            }

            CurrentLevel = level;
            currFieldData = fd;
            currLevelBalance = GetLevelBalance(level);
            ChipSet.SetFruits(fd.fruits);
            FieldAssistant.Instance.CreateField(new Field(fd.width, fd.height), fd);
            SessionAssistant.Instance.StartSession(level, fd, currLevelBalance.steps > 0 ? currLevelBalance.steps : DefaultMoves);

            var key = PromoType ?? "";
            var fue = ResourceManager.GetResource<FUESettings>(GameConstants.PATH_TO_FUE_SETTINGS);
            var mechanic = fue.disableFUE ? null : fue.GetFUE(level, Match3Type, key)?.GetMechanic(Match3Type, key, level);
            if (mechanic && (mechanic.playAlways || level >= GameController.Instance.GetCurrentMatch3TypeByType(Match3Type).GetMatch3Level()))
                Instantiate(ResourceManager.GetResource<Match3FUEPlayer>("Match3", "FUEPlayer"), HUDCanvas.transform).Play(mechanic);
        }

        public void LoadCurrLevel()
        {
            LoadLevel(CurrentLevel);
        }

        /// <summary>The levels (consecutive) are played as a sequence from the first one.</summary>
        public void StartLevelSequence(int[] levels)
        {
            CurrentLevel = levels[0];
            CurrSequenceNum = 1;
            CurrSequenceLength = levels.Length;
        }

        public void LoadNextLevelFromSequence()
        {
            CurrSequenceNum++;
            LoadLevel(CurrentLevel + 1);
        }

        public void RestartLevelSequence()
        {
            var first = CurrentLevel - (CurrSequenceNum - 1);
            CurrSequenceNum = 1;
            LoadLevel(first);
        }

        /// <summary>The level is over; a won last level of a sequence ends the sequence.</summary>
        public void OnLevelEnd(bool win)
        {
            ControlAssistant.Instance.LockInput();
            if (win && CurrSequenceLength > 0 && CurrSequenceNum >= CurrSequenceLength)
            {
                CurrSequenceNum = 0;
                CurrSequenceLength = 0;
            }
        }
    }
}
