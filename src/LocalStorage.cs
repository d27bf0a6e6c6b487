/*
 * Reads and writes player progress, and keeps login tokens and the last save date in PlayerPrefs.
 * Since IsOldSaveEnabled returns false, progress goes through the MsgPack path: SavesData is
 * serialized, encrypted with a fixed key and written to datamp.json under the persistent data
 * path. The other path handles JSON in data.json. The last loaded or saved SavesData is cached and
 * returned without rereading the file.
 */
using GameDevWare.Serialization;
using GameDevWare.Serialization.Serializers;
using System;
using System.IO;
using System.Text;
using UnityEngine;
using EncryptStringSample;
using UnityEngine.Networking;

public class LocalStorage
{
    public bool DontEncryptLocalSaves => ResourceManager.GetGeneralSettings().dontEncryptLocalSaves;

    private bool _disabled = false;
    private string AppPersistentDataPath { get; set; }
    private SavesData CachedSavesData { get; set; }
    private StringBuilder _sb = new StringBuilder();
    private MemoryStream _cachedMemoryStream = new MemoryStream();
    private SerializationContext _serializationContext;

    public LocalStorage()
    {
        AppPersistentDataPath = Application.persistentDataPath;
    }

    public SavesData GetLocalSaves()
    {
        if (CachedSavesData == null)
        {
            // A failed or missing read leaves the cache null, so the next call tries the file
            // again.
            if (IsOldSaveEnabled())
            {
                CachedSavesData = ReadLocalSaves();
            }
            else
            {
                CachedSavesData = ReadLocalSavesMsgPack();
            }
        }

        return CachedSavesData;
    }

    public void SaveUserProgress(SavesData savesData)
    {
        // Once disabled, saves neither reach disk nor replace the cache.
        if (_disabled)
        {
            return;
        }

        // Versions are updated before caching, so the cached object and the file agree.
        savesData.UpdateVersions();
        CachedSavesData = savesData;

        if (IsOldSaveEnabled())
        {
            var json = SerializationUtils.Serialize(savesData, _sb);
            WriteLocalSaves(json);
        }
        else
        {
            WriteLocalSavesMsgPack(savesData);
        }
    }

    public void Disable()
    {
        _disabled = true;
    }

    public void ClearKeyChain()
    {
        // The fake device id stays in PlayerPrefs.
        PlayerPrefs.DeleteKey(Constants.GetKeyGameToken());
        PlayerPrefs.DeleteKey(Constants.GetKeyGameId());
    }

    public string GetGameToken()
    {
        string token = null;
        // An absent key returns the null default.
        token = PlayerPrefs.GetString(Constants.GetKeyGameToken(), null);
        return token;
    }

    public void SaveGameToken(string token)
    {
        PlayerPrefs.SetString(Constants.GetKeyGameToken(), token);
    }

    public string GetGameId()
    {
        string token = null;
        token = PlayerPrefs.GetString(Constants.GetKeyGameId(), null);
        return token;
    }

    public void SaveGameId(string token)
    {
        PlayerPrefs.SetString(Constants.GetKeyGameId(), token);
    }

    public string GetFakeDeviceId()
    {
        string token = null;
        token = PlayerPrefs.GetString(Constants.GetKeyGameFakeDeviceId(), null);
        return token;
    }

    public void SaveFakeDeviceId(string fakeDeviceId)
    {
        PlayerPrefs.SetString(Constants.GetKeyGameFakeDeviceId(), fakeDeviceId);
    }

    public long GetLastSaveDate()
    {
        string s = PlayerPrefs.GetString("last_save_date");

        long result;
        // A missing or unparseable value gives -1.
        if (!long.TryParse(s, out result))
        {
            result = -1;
        }
        return result;
    }

    public void SetLastSaveDate(long value)
    {
        PlayerPrefs.SetString("last_save_date", value.ToString());
    }

    #region Save read/write old

    /// <summary>
    /// Reads data.json. When old saves are enabled it first tries plain JSON and falls back to
    /// decrypting. A successful load gets its LastSaveDate from PlayerPrefs, and any failure
    /// returns null.
    /// </summary>
    private SavesData ReadLocalSaves()
    {
        SavesData saves = null;

        if (File.Exists(AppPersistentDataPath + "/data.json"))
        {
            string str = Encoding.UTF8.GetString(File.ReadAllBytes(AppPersistentDataPath + "/data.json"));

            if (IsOldSaveEnabled())
            {
                try
                {
                    saves = SerializationUtils.Deserialize<SavesData>(str);
                }
                catch (Exception ex)
                {
                    Debug.LogErrorFormat("Cant parse json! {0} {1}", ex.Message, ex.StackTrace);
                }

                if (saves != null)
                {
                    return saves;
                }
            }

            try
            {
                str = StringCipher.Decrypt(str, "<old-save-progress-key>");
                saves = SerializationUtils.Deserialize<SavesData>(str);
            }
            catch (Exception ex)
            {
                Debug.LogErrorFormat("Cant parse json! {0} {1}", ex.Message, ex.StackTrace);
            }
        }

        if (saves != null)
        {
            saves.LastSaveDate = GetLastSaveDate();
        }

        return saves;
    }

    private void WriteLocalSaves(string data)
    {
        // Old saves are written as plain JSON; otherwise the string is encrypted first.
        if (IsOldSaveEnabled())
        {
            WriteLocalSaves(Encoding.UTF8.GetBytes(data));
        }
        else
        {
            data = StringCipher.Encrypt(data, "<old-save-progress-key>");
            WriteLocalSaves(Encoding.UTF8.GetBytes(data));
        }
    }

    private void WriteLocalSaves(byte[] bytes)
    {
        // An empty payload is skipped, so the existing file is not truncated.
        if (bytes.Length < 1)
        {
            return;
        }

        // An empty path is only logged, and the write is still attempted.
        if (string.IsNullOrEmpty(AppPersistentDataPath))
        {
            Debug.LogError("APP PERS DATAPATH IS NULL OR EMPTY");
        }

        try
        {
            FileStream rawData = File.Create(AppPersistentDataPath + "/data.json");
            rawData.Write(bytes, 0, bytes.Length);
            rawData.Flush();
            rawData.Close();
        }
        catch (IOException ex)
        {
            ManagerLocator.Get<IDialogManager>().OpenFromRes<BaseDialog>("LostConnectionDialog", null, TypeMessage.IAPValidationError);

            if (ResourceManager.GetGeneralSettings().DebugMode)
            {
                Debug.Log(ex.Message);
            }
        }
    }

    # endregion

    #region Save read/write MsgPack

    /// <summary>
    /// Returns null when datamp.json is missing or cannot be decrypted or deserialized. Failures
    /// are logged locally and through AppUtils.LogToUnityServer.
    /// </summary>
    private SavesData ReadLocalSavesMsgPack()
    {
        SavesData saves = null;

        if (File.Exists(AppPersistentDataPath + "/datamp.json"))
        {
            byte[] bytes = File.ReadAllBytes(AppPersistentDataPath + "/datamp.json");

            try
            {
                if (_serializationContext == null)
                {
                    CreateSerializationContext();
                }

                int count;
                // Decrypt reports the valid byte count, and the stream is limited to it so that
                // only those bytes are deserialized.
                bytes = StringCipher.Decrypt(bytes, "<save-progress-key>", out count);
                var ms = new MemoryStream(bytes, 0, count);
                saves = MsgPack.Deserialize<SavesData>(ms, _serializationContext);
            }
            catch (Exception ex)
            {

                var msg = string.Format("Cant parse json! {0} {1}", ex.Message, ex.StackTrace);
                Debug.LogErrorFormat(msg);
                AppUtils.LogToUnityServer(msg);
            }
        }

        return saves;
    }

    private void WriteLocalSavesMsgPack(SavesData sd)
    {
        if (_serializationContext == null)
        {
            CreateSerializationContext();
        }
        // The stream is reused between saves. Resetting its length stops bytes from a longer
        // earlier save from trailing the new data.
        _cachedMemoryStream.SetLength(0);
        MsgPack.Serialize<SavesData>(sd, _cachedMemoryStream, _serializationContext);
        byte[] bytes = _cachedMemoryStream.ToArray();
        bytes = EncryptStringSample.StringCipher.Encrypt(bytes, "<save-progress-key>");

        try
        {
            FileStream rawData = File.Create(AppPersistentDataPath + "/datamp.json");
            rawData.Write(bytes, 0, bytes.Length);
            rawData.Flush();
            rawData.Close();
        }
        catch (IOException ex)
        {
            ManagerLocator.Get<IDialogManager>().OpenFromRes<BaseDialog>("LostConnectionDialog", null, TypeMessage.InsufficientMemory);

            if (ResourceManager.GetGeneralSettings().DebugMode)
            {
                Debug.Log(ex.Message);
            }
        }
    }

    private void CreateSerializationContext()
    {
        // Type information is left out of the output, and enums go through EnumNumberSerializer.
        // Reads and writes must share these options.
        _serializationContext = new SerializationContext
        {
            Options = SerializationOptions.SuppressTypeInformation,
            EnumSerializerFactory = (enumType) =>
            {
                return new EnumNumberSerializer(enumType);
            }
        };
    }

    #endregion

    private bool IsOldSaveEnabled()
    {
        return false;
    }
}
