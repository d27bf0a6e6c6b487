// Stand-in for Unity (not the engine): UnityEngine.Application - paths, platform of the host, log event; persistentDataPath is $GAME_DATA_PATH or a temporary folder.
using System;
using System.Globalization;
using System.IO;
using System.Net.NetworkInformation;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        OSXPlayer = 1,
        WindowsPlayer = 2,
        IPhonePlayer = 8,
        Android = 11,
        LinuxPlayer = 13,
        WebGLPlayer = 17
    }

    public enum NetworkReachability
    {
        NotReachable,
        ReachableViaCarrierDataNetwork,
        ReachableViaLocalAreaNetwork
    }

    public enum SystemLanguage
    {
        Arabic = 1,
        Chinese = 6,
        Dutch = 9,
        English = 10,
        French = 14,
        German = 15,
        Italian = 21,
        Japanese = 22,
        Korean = 23,
        Polish = 27,
        Portuguese = 28,
        Russian = 30,
        Spanish = 34,
        Turkish = 37,
        Unknown = 42
    }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        public delegate void AdvertisingIdentifierCallback(string advertisingId, bool trackingEnabled, string errorMsg);

        private static string s_tempDataPath;

        public static event LogCallback logMessageReceived;

        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("GAME_DATA_PATH");
                if (string.IsNullOrEmpty(path)) path = s_tempDataPath ??= Directory.CreateTempSubdirectory("game-data-").FullName;
                Directory.CreateDirectory(path);
                return path;
            }
        }

        public static string dataPath => AppContext.BaseDirectory.TrimEnd('/', '\\');

        public static RuntimePlatform platform =>
            OperatingSystem.IsWindows() ? RuntimePlatform.WindowsPlayer : OperatingSystem.IsMacOS() ? RuntimePlatform.OSXPlayer : RuntimePlatform.LinuxPlayer;

        public static bool isMobilePlatform => platform == RuntimePlatform.Android || platform == RuntimePlatform.IPhonePlayer;

        public static bool isPlaying => true;

        // Only a WebGL player has a page address.
        public static string absoluteURL => "";

        public static int targetFrameRate { get; set; } = -1;

        // The language of the host's UI culture.
        public static SystemLanguage systemLanguage =>
            Enum.TryParse(CultureInfo.GetCultureInfo(CultureInfo.CurrentUICulture.TwoLetterISOLanguageName).EnglishName, out SystemLanguage language)
                ? language
                : SystemLanguage.Unknown;

        public static bool isEditor => false;

        // Unity's defaults for a project that sets none.
        public static string version => "1.0";

        public static string companyName => "DefaultCompany";

        public static string cloudProjectId => "";

        public static NetworkReachability internetReachability =>
            NetworkInterface.GetIsNetworkAvailable() ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable;

        // Not supported on desktop players: false, and the callback is not called.
        public static bool RequestAdvertisingIdentifierAsync(AdvertisingIdentifierCallback delegateMethod) => false;

        // No browser here: nothing is opened.
        public static void OpenURL(string url) { }

        // The player quits: OnApplicationQuit to every behaviour, then quitting tells the host, which stops.
        public static event Action quitting;

        public static void Quit()
        {
            EngineLoop.ApplicationQuit();
            quitting?.Invoke();
        }

        internal static void RaiseLog(string condition, string stackTrace, LogType type) => logMessageReceived?.Invoke(condition, stackTrace, type);

        internal static void Reset()
        {
            logMessageReceived = null;
            quitting = null;
            targetFrameRate = -1;
        }
    }
}
