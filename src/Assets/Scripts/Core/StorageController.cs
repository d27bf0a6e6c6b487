/*
 * Holds the player's save for the session, moves it between disk, server and scene, and also
 * builds the asset bundle parameter lists. ReadAll loads the local save, creates an empty one when
 * none exists, and fills missing blocks with SavesData.Fix before marking the controller ready.
 * The block properties and Apply methods rely on that load having happened. SaveAll refreshes the
 * save through SavesData.Update, announces it, writes it locally and uploads it, while a shared
 * _busy flag keeps loads and saves from overlapping. Bundle lists, whether downloaded, cached on
 * disk or stored as a resource, are parsed by ReadBundlesJson into AssetBundlesLoader, and
 * ReadStreamingAssetsJson fills a separate streaming-assets list.
 */
using GameUtils;
namespace Assets.Scripts.Core
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Text;
    using Assets.Scripts.Cutscene;
    using Assets.Scripts.Server;
    using CharacterSystem;
    using JetBrains.Annotations;
    using SimpleJSON;
    using UI;
    using UnityEngine;
    using Object = System.Object;

    public class StorageController : MonoSingleton<StorageController>
    {
        public const string SAVE_FILENAME = "data.json";
        public const string SAVE_FILENAME_MSG_PACK = "datamp.json";
        public const string SETTINGS_FILENAME = "settings.xml";
        /// <summary>
        /// Format pattern that GetBundlesFileName fills with the major bundle version, so each
        /// major version gets its own cached list file, e.g. bundles_gv3.json for version 3.
        /// </summary>
        public const string BUNDLES_FILENAME = "bundles_gv{0}.json";

        /// <summary>
        /// Set for the duration of ReadAll and SaveAll. While it is set, further calls to either
        /// return early and ApplyQuestProgress reports false.
        /// </summary>
        private bool _busy;
        private bool _savingData;
        /// <summary>
        /// Captured by SaveAll and restored by the next ReadAll when non-zero. It lives on this
        /// persistent controller, not in SavesData.
        /// </summary>
        public Vector3 CameraPosition;

        /// <summary>
        /// One event args instance, reused for every SaveProgress event that SaveAll raises.
        /// </summary>
        private GameEventArgs _cachedSaveArgs = new GameEventArgs
        {
            eventType = GameEventType.SaveProgress,
        };

        public SavesData SavesData { get; set; }

        /// <summary>
        /// These block accessors read straight through SavesData, so they throw if used before
        /// ReadAll has assigned it.
        /// </summary>
        public ProgressData Progress
        {
            get { return SavesData.Progress; }
        }

        public IAPHistory IAPHistory
        {
            get { return SavesData.IAPHistoryBlock; }
        }

        public DailyChallengeHistory DCHistory
        {
            get { return SavesData.DailyChallengesBlock; }
        }

        public AdsHistory AdsHistory
        {
            get { return SavesData.AdsHistoryBlock; }
        }

        public InvitationHistory InvitationHistory
        {
            get { return SavesData.InviteBlock; }
        }

        /// <summary>
        /// Becomes true at the end of ReadAll, once the save is loaded and the camera restored.
        /// Init resets it to false.
        /// </summary>
        public bool isReady { get; private set; }

        protected override void Init()
        {
            base.Init();
            // Keeps the controller, and with it SavesData and CameraPosition, alive across scene
            // loads.
            DontDestroyOnLoad(this);
            isReady = false;
        }

        public int GetLastSessionTime()
        {
            // SavesData.Update stamps SaveTime on each SaveAll, so after a load this is when the
            // stored save was last written.
            return Progress.SaveTime;
        }

        public void ReadAll()
        {
            // A null result means no local save exists. A fresh SavesData is created, and
            // analytics records the new-user tutorial step if the analytics controller exists.
            SavesData = GlobalStorageController.Instance.LocalStorage.GetLocalSaves();
            if (SavesData == null)
            {
                SavesData = new SavesData();
                if (AnalyticsController.HasInstance)
                {
                    AnalyticsController.Instance.SendTutorialSequence(AnalyticsConstants.DTD_VALUE_TUTORIAL_SEQUENCE_STEP_NEW_USER);
                }
            }
            // Creates every block missing from an older or new save, so later accessors and Apply
            // calls can dereference them without null checks.
            SavesData.Fix();
            if (ResourceManager.GetGeneralSettings().DebugMode)
            {
                Debug.LogFormat("Read All called, busy: {0}", _busy);
            }
            if (_busy)
            {
                return;
            }
            _busy = true;

            var camera = GameController.Instance.GetMainCamera();
            // A zero CameraPosition means none has been captured yet, e.g. on the first load of a
            // session, so the camera stays where it is.
            if (camera != null && CameraPosition != Vector3.zero)
            {
                camera.MoveCameraToPosition(CameraPosition, camera.defaultLerpValue, CameraController.CommandPriority.Default);
            }

            isReady = true;
            _busy = false;
        }

        public void SaveAll(bool fromMatch3 = false)
        {
            // Guards, in order: no loaded save, the Match3 scene unless the match itself is
            // calling, a running ActionManager action, a game not yet started, or another read or
            // save in progress. Any one of them skips the save silently.
            if (SavesData == null)
            {
                return;
            }
            // never save game if Match3 is opened
            if (!fromMatch3 && SceneLoader.Instance.CurrentSceneName == "Match3Scene")
            {
                return;
            }
            if (ActionManager.HasInstance && ActionManager.Instance.IsRunning)
            {
                return;
            }
            if (!GameController.HasInstance || !GameController.Instance.GameStarted)
            {
                return;
            }
            if (_busy)
            {
                return;
            }
            _busy = true;
            var camera = GameController.Instance.GetMainCamera();
            if (camera)
            {
                CameraPosition = camera.GetPosition();
            }
            // Update stamps times and versions and refreshes the blocks from live game state. It
            // must run before the local write and the upload so that both carry the current state.
            SavesData.Update();
            GameController.Instance.RaiseEvent(_cachedSaveArgs);
            GlobalStorageController.Instance.LocalStorage.SaveUserProgress(SavesData);
            GameServer.Instance.UploadSave(SavesData);
            _busy = false;
        }

        private void SaveUserProgress(Object state)
        {
            GlobalStorageController.Instance.LocalStorage.SaveUserProgress(SavesData);
            _busy = false;
        }

        [CanBeNull]
        private ISaveSerializer GetSaveSerializerByJSON(JSONClass savesJson)
        {
            // VersionX is used when it is absent or 0, Version otherwise; a null json leaves 0.
            // E.g. {"Version":2} gives 0 for VersionX, falls back to 2 and selects
            // SaveSerializerV2.
            var saveVersion = 0;
            if (savesJson != null)
            {
                saveVersion = savesJson["VersionX"].AsInt;
                if (saveVersion == 0)
                {
                    saveVersion = savesJson["Version"].AsInt;
                }
            }

            return GetSaveSerializerByVersion(saveVersion);
        }

        [CanBeNull]
        private ISaveSerializer GetSaveSerializerByVersion(Int32 version)
        {
            // 0 and 1 map to V1, 2 maps to V2, and every other value, including negative ones,
            // maps to V3.
            switch (version)
            {
                case 2:
                    return new SaveSerializerV2();
                case 0:
                case 1:
                    return new SaveSerializerV1();
                default:
                    return new SaveSerializerV3();
            }
        }

        public void AddCharactersInCache(ICachedCharacter chr)
            => SavesData.AddCharactersData(chr);
        public bool IsCharacterInCacheByName(string name)
            => SavesData.IsCharacterInCacheByName(name);

        public void RemoveCharacterFromCache(BaseCharacter chr)
            => SavesData.RemoveCharacterFromCache(chr);

        /// <summary>
        /// Creates scene characters for saved entries. With reset false, an entry whose name maps
        /// to a live character is skipped; with reset true, every saved entry is spawned again.
        /// Does nothing in Match3 mode.
        /// </summary>
        public void SpawnSavedCharacters(bool reset = false)
        {
            var gameController = GameController.Instance;

            if (gameController.isMatch3Mode)
                return;

            var chars = gameController.Characters.GetAllCharacters();

            foreach (var character in SavesData.CharactersData)
            {
                if (!reset && chars.ContainsKey(character.Name)
                    && chars[character.Name] != null)
                {
                    continue;
                }
                if (ResourceManager.GetGeneralSettings().DebugMode)
                {
                    Debug.LogFormat("Spawning {0}", character.Name);
                }

                var prefabName = character.PrefabName;

                // An empty PrefabName falls back to the character name, so the name doubles as the
                // prefab name.
                if (string.IsNullOrEmpty(character.PrefabName))
                {
                    prefabName = character.Name;
                }

                var chr = gameController.Characters.CreateCharacterInScene(prefabName,
                    character.GetPosition(), character.GetRotation(),
                    character.IdleEnabled, character.CurrentSkin);
                SetAnimToCharacter(chr, character.AnimBoolParameter);
            }
            // Runs after spawning so that entries for destroyed characters are dropped from the
            // dictionary.
            RemoveUnusedCharacters(chars);
        }

        /// <summary>
        /// Destroyed Unity components compare equal to null, so those keys are collected first and
        /// removed in a second pass. Removing them inside the first foreach would invalidate the
        /// enumerator and throw.
        /// </summary>
        private void RemoveUnusedCharacters(Dictionary<string, BaseCharacter> chars)
        {
            var removedChars = new List<string>();
            foreach (var pair in chars)
            {
                if (pair.Value == null)
                {
                    removedChars.Add(pair.Key);
                }
            }

            foreach (var character in removedChars)
            {
                chars.Remove(character);
            }
        }

        private void SetAnimToCharacter(BaseCharacter character, string animParameter)
        {
            // A null result from spawning gets no saved pose, and neither does a character whose
            // AI marks it as the main character.
            if (character == null || (character.CharacterAI && character.CharacterAI.MainCharacter)) { return; }

            var anim = character.GetComponent<CharacterAnimatorController>();
            if (anim && !string.IsNullOrEmpty(animParameter))
            {
                anim.PlayBoolAnimation(animParameter, true);
            }
        }

        public bool ApplyQuestProgress()
        {
            // Refused while a read or save holds _busy; callers see false and may retry.
            if (_busy)
            {
                return false;
            }
            SavesData.QB.ApplyData();
            return true;
        }

        public bool ApplyLocationProgress()
        {
            SavesData.LB.ApplyData();
            return true;
        }

        public void ApplyJournalProgress()
        {
            GameController.Instance.Journal.ApplyProgress();
        }

        public bool SaveBundlesList(string str)
        {
            var data = Encoding.UTF8.GetBytes(str);
            // Only an empty string yields zero bytes, and it is rejected before any file or cache
            // is touched.
            if (data.Length < 1) { return false; }

            // When there is no list file for the current major version, the Unity asset bundle
            // cache is cleared before the new list is stored. This happens on first run and
            // whenever a changed major version changes the file name.
            if (!File.Exists(Application.persistentDataPath + "/" + GetBundlesFileName()))
            {
                var cleanResult = Caching.ClearCache();
                Debug.LogWarning("CLEAN CACHE RESULT = " + cleanResult);
            }

            // File.Create truncates any existing list, and the stream is flushed and closed before
            // the text is parsed.
            var bundlesFile = File.Create(Application.persistentDataPath + "/" + GetBundlesFileName());
            bundlesFile.Write(data, 0, data.Length);
            bundlesFile.Flush();
            bundlesFile.Close();

            // The result reflects parsing, not writing, so a list already saved to disk can still
            // return false here.
            return ReadBundlesJson(str);
        }

        public bool ReadBundlesListFromFile()
        {
            if (ResourceManager.GetGeneralSettings().DebugMode)
            {
                Debug.Log("Try read file from path: " + Application.persistentDataPath + "/" + GetBundlesFileName());
            }
            if (!File.Exists(Application.persistentDataPath + "/" + GetBundlesFileName()))
            {
                Debug.LogError("Bundles file not exists");
                return false;
            }

            if (ResourceManager.GetGeneralSettings().DebugMode)
            {
                Debug.Log("Try to write file to path: " + Application.persistentDataPath + "/" + GetBundlesFileName());
            }
            var str = Encoding.UTF8.GetString(File.ReadAllBytes(Application.persistentDataPath + "/" + GetBundlesFileName()));
            return ReadBundlesJson(str);
        }

        private bool ReadBundlesJson(string str)
        {
            try
            {
                var json = JSONNode.Parse(str);
                // Parameters are cleared once the list has parsed, before its bundles are read. A
                // failure partway through leaves only the bundles read so far.
                AssetBundlesLoader.Instance.ClearBundleParams();
                // Expects {"data": {bundleName: version, ...}}. A malformed list or a missing "data"
                // throws inside the try and returns false.
                var bundlesDict = (json.AsObject["data"] as JSONClass);
                foreach (var bundle in bundlesDict)
                {
                    var kvp = (KeyValuePair<string, JSONNode>) bundle;
                    var param = new BundleParams
                    {
                        name = kvp.Key,
                        version = kvp.Value.AsInt,
                    };
                    // E.g. with MajorBundleVersionInt 3 and version 42, fullVersion is 30042, and
                    // after the base URL, v2-bundles/ and the bundle type, fileName ends in
                    // gv3/v42/name.bundle.
                    param.fullVersion = GetFullBundleVersion(kvp.Value.AsInt);
                    param.fileName = string.Format("{0}{1}{2}/gv{3}/v{4}/{5}.bundle", ConstantsNetwork.GetBaseURL(), "v2-bundles/", ConstantsNetwork.GetBundleType(), ResourceManager.GetGeneralSettings().MajorBundleVersionInt.ToString(), param.version, param.name);
                    AssetBundlesLoader.Instance.AddBundleParams(param);
                }
            }
            catch (Exception e)
            {
                Debug.LogFormat("Exception reading bundles json {0}", e.Message);
                return false;
            }
            return true;
        }

        public bool ReadBundleListFromStreamingAssetsList()
        {
            // Path.GetFileNameWithoutExtension reduces the asset path to
            // StreamingAssetsBundleList, the resource name loaded below.
            string filename = Path.GetFileNameWithoutExtension("Assets/Resources/StreamingAssetsBundleList.asset");
            StreamingAssetsBundlesVersions bundleVersions = ResourceManager.GetResource<StreamingAssetsBundlesVersions>(filename, string.Empty);
            if (bundleVersions == null || string.IsNullOrEmpty(bundleVersions.bundleListText))
            {
                return false;
            }
            // The stored text goes through the same parser as a downloaded list, so its entries
            // get the same remote file names.
            return ReadBundlesJson(bundleVersions.bundleListText);
        }

        public void ReadStreamingAssetsJson()
        {
            // Cleared first, so a missing resource leaves an empty streaming list rather than
            // stale entries.
            AssetBundlesLoader.Instance.ClearStreamingAssetsParams();
            string filename = Path.GetFileNameWithoutExtension("Assets/Resources/StreamingAssetsBundleList.asset");
            StreamingAssetsBundlesVersions bundleVersions = ResourceManager.GetResource<StreamingAssetsBundlesVersions>(filename, string.Empty);
            if (bundleVersions == null)
            {
                return;
            }
            foreach (var versionInfo in bundleVersions.versions)
            {
                var param = new BundleParams
                {
                    name = versionInfo.name,
                    version = versionInfo.version,
                };
                param.fullVersion = GetFullBundleVersion(versionInfo.version);
                // Streaming entries use only name.bundle and are flagged isStreamingAssets, unlike
                // the URL-based names built in ReadBundlesJson.
                param.fileName = string.Format("{0}.bundle", param.name);
                param.isStreamingAssets = true;
                AssetBundlesLoader.Instance.AddStreamingAssetsParams(param);
            }
        }

        private String GetBundlesFileName()
        {
            return String.Format(BUNDLES_FILENAME, ResourceManager.GetGeneralSettings().MajorBundleVersionInt);
        }

        private int GetFullBundleVersion(int version)
        {
            var resourceSettings = ResourceManager.GetGeneralSettings();
            // Puts the major version above the per-bundle version: major 3 and version 42 give
            // 30042. Versions stay distinct across majors only while they are below 10000.
            return (resourceSettings.MajorBundleVersionInt * 10000) + version;
        }
    }
}
