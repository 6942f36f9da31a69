// Stand-in for UnityEngine.Application. The folders it hands out sit under the directory named by
// the UNITY_STANDIN_DATA environment variable (a temporary folder when it is not set) and, for the
// shipped data, under UNITY_STANDIN_APP (the running program's folder when it is not set).
// Android jar paths ("<dataPath>!/assets/X", optionally after "jar:file://") map to
// streamingAssetsPath/X.
using System;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;

namespace UnityEngine
{
    public static class Application
    {
        // What OpenURL was last handed (the stand-in opens no browser); tests read it.
        internal static string lastOpenedUrl;

        // Set by Quit; the start program stops pumping frames when it sees it.
        internal static bool quitRequested;

        // The stand-in machine is on a local network, as a desktop player is; tests may set another answer.
        internal static NetworkReachability reachability = NetworkReachability.ReachableViaLocalAreaNetwork;

        internal static string DataRoot
        {
            get
            {
                string root = Environment.GetEnvironmentVariable("UNITY_STANDIN_DATA");
                if (string.IsNullOrEmpty(root)) root = Path.Combine(Path.GetTempPath(), "unity-standin");
                return root;
            }
        }

        // The folder the shipped data sits in: Data, StreamingAssets and Resources below it.
        internal static string AppRoot
        {
            get
            {
                string root = Environment.GetEnvironmentVariable("UNITY_STANDIN_APP");
                if (string.IsNullOrEmpty(root)) root = AppContext.BaseDirectory;
                return root.TrimEnd('/', '\\');
            }
        }

        public static string persistentDataPath
        {
            get
            {
                string path = Path.Combine(DataRoot, "persistent");
                Directory.CreateDirectory(path);
                return path;
            }
        }

        public static string dataPath { get { return Path.Combine(AppRoot, "Data"); } }

        public static string streamingAssetsPath { get { return Path.Combine(AppRoot, "StreamingAssets"); } }

        public static RuntimePlatform platform
        {
            get
            {
                if (RuntimeInformation.IsOSPlatform(OSPlatform.Windows)) return RuntimePlatform.WindowsPlayer;
                if (RuntimeInformation.IsOSPlatform(OSPlatform.OSX)) return RuntimePlatform.OSXPlayer;
                return RuntimePlatform.LinuxPlayer;
            }
        }

        public static NetworkReachability internetReachability { get { return reachability; } }

        public static SystemLanguage systemLanguage
        {
            get
            {
                CultureInfo culture = CultureInfo.CurrentUICulture;
                string name = culture.Name;
                if (name.Length == 0) return SystemLanguage.English;
                if (name.StartsWith("zh", StringComparison.OrdinalIgnoreCase))
                {
                    if (name.Contains("Hant") || name.EndsWith("TW") || name.EndsWith("HK") || name.EndsWith("MO")) return SystemLanguage.ChineseTraditional;
                    if (name.Contains("Hans") || name.EndsWith("CN") || name.EndsWith("SG")) return SystemLanguage.ChineseSimplified;
                    return SystemLanguage.Chinese;
                }
                switch (culture.TwoLetterISOLanguageName)
                {
                    case "en": return SystemLanguage.English;
                    case "ja": return SystemLanguage.Japanese;
                    case "ko": return SystemLanguage.Korean;
                    default: return SystemLanguage.Unknown;
                }
            }
        }

        public static bool runInBackground { get; set; }

        public static string loadedLevelName { get { return SceneManagement.SceneManager.GetActiveScene().name; } }

        public static void OpenURL(string url)
        {
            lastOpenedUrl = url;
            Debug.Log("Application.OpenURL: " + url);
        }

        public static void Quit()
        {
            if (quitRequested) return;
            quitRequested = true;
            FramePump.Broadcast("OnApplicationQuit");
        }

        // Turns a file url or an Android jar path into a path on disk; other paths pass unchanged.
        internal static string LocalPath(string pathOrUrl)
        {
            string path = pathOrUrl;
            if (path.StartsWith("jar:", StringComparison.OrdinalIgnoreCase)) path = path.Substring(4);
            if (path.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
            {
                path = Uri.UnescapeDataString(path.Substring(7));
                if (path.Length > 2 && path[0] == '/' && path[2] == ':') path = path.Substring(1);
            }
            int at = path.IndexOf("!/assets/", StringComparison.Ordinal);
            int skip = 9;
            if (at < 0)
            {
                at = path.IndexOf("!assets/", StringComparison.Ordinal);
                skip = 8;
            }
            if (at >= 0) path = Path.Combine(streamingAssetsPath, path.Substring(at + skip));
            return path;
        }
    }

    public enum RuntimePlatform
    {
        OSXPlayer = 1,
        WindowsPlayer = 2,
        Android = 11,
        LinuxPlayer = 13
    }

    public enum NetworkReachability
    {
        NotReachable = 0,
        ReachableViaCarrierDataNetwork = 1,
        ReachableViaLocalAreaNetwork = 2
    }

    public enum SystemLanguage
    {
        Chinese = 6,
        English = 10,
        Japanese = 22,
        Korean = 23,
        ChineseSimplified = 40,
        ChineseTraditional = 41,
        Unknown = 42
    }
}
