// Stand-in for the game's web services at startup: the version check
// (POST verControl/getVersionInfo), and on its content server (cdnUrl) the notice text
// (<channel>/<announce version>_<language>.txt), the bundle list
// (<channel>/<resource version>/BuildInfo.txt) and the bundle files
// (<channel>/<resource version>/Android/<name>.assetbundle). The bundles come from a folder the
// caller names (the shipped StreamingAssets/Android); the list is built from those files with
// their MD5s and sizes, and the dependencies the shipped BuildInfo gives each bundle.
// When told to, it answers the version check with another ret, and refuses every game-server
// login with a given code (RefuseLoginWith), as the server does to a client whose version or
// resources no longer match.
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace GameServer
{
    public partial class GameServerHost
    {
        public const string CdnPath = "/cdn/";

        /// <summary>The newest client version the version check answers (newestVer).</summary>
        public string NewestClientVersion;

        /// <summary>The newest resource version (newestResourceVer): the folder the bundle list and bundles are served under.</summary>
        public string NewestResourceVersion;

        /// <summary>The newest notice version (newestAnnounceVer): the notice is served under this name.</summary>
        public string NewestAnnounceVersion;

        /// <summary>Where a client older than NewestClientVersion gets the new one (newUrl).</summary>
        public string NewClientUrl;

        /// <summary>The notice text, in every language.</summary>
        public string NoticeText;

        /// <summary>The folder of bundle files served for download (<name>.assetbundle); ResetLoading sets it back to the one ServeBundles named.</summary>
        public string BundleFolder;

        /// <summary>The ret the version check answers (0: success; -1 is also what a request without game id or channel gets).</summary>
        public int VersionCheckRet;

        /// <summary>When not 0, every game-server login is refused with this error code.</summary>
        public int RefuseLoginWith;

        string _servedBundleFolder;

        /// <summary>The shipped BuildInfo.txt; its dependencies are kept for the bundles it names.</summary>
        public string ShippedBuildInfo;

        /// <summary>The paths of the web requests answered so far, in order.</summary>
        public readonly List<string> WebRequests = new List<string>();

        /// <summary>The content server's base url, as cdnUrl gives it (ending with a slash).</summary>
        public string CdnUrl { get { return WebUrl + CdnPath; } }

        /// <summary>Serves the bundles in bundleFolder, with the dependencies listed in shippedBuildInfo.</summary>
        public void ServeBundles(string bundleFolder, string shippedBuildInfo)
        {
            lock (_gate)
            {
                BundleFolder = _servedBundleFolder = bundleFolder;
                ShippedBuildInfo = shippedBuildInfo;
            }
        }

        /// <summary>
        /// Back to the startup answers: newest client 000001, resources "2" (the shipped list says
        /// "1", so the client fetches this one), notice "1", the bundles ServeBundles named, ret 0,
        /// logins not refused, no requests recorded.
        /// </summary>
        public void ResetLoading()
        {
            lock (_gate)
            {
                NewestClientVersion = "000001";
                NewestResourceVersion = "2";
                NewestAnnounceVersion = "1";
                NewClientUrl = "http://127.0.0.1/client/download";
                NoticeText = "Welcome aboard, captain.";
                BundleFolder = _servedBundleFolder;
                VersionCheckRet = 0;
                RefuseLoginWith = 0;
                lock (WebRequests) WebRequests.Clear();
            }
        }

        void RegisterLoading()
        {
            ResetLoading();
            OnWeb("/verControl/getVersionInfo", (form, path) =>
            {
                lock (WebRequests) WebRequests.Add(path);
                // The client posts its game id and channel; without either the answer is ret -1.
                bool complete = form.TryGetValue("gameId", out string gameId) && gameId.Length > 0
                    && form.TryGetValue("channel", out string channel) && channel.Length > 0;
                string json = "{\"ret\":" + (complete ? VersionCheckRet : -1)
                    + ",\"newestVer\":" + Quote(NewestClientVersion)
                    + ",\"newUrl\":" + Quote(NewClientUrl)
                    + ",\"newestResourceVer\":" + Quote(NewestResourceVersion)
                    + ",\"newestAnnounceVer\":" + Quote(NewestAnnounceVersion)
                    + ",\"cdnUrl\":" + Quote(CdnUrl) + "}";
                return Encoding.UTF8.GetBytes(json);
            });
            OnWeb(CdnPath, (form, path) =>
            {
                lock (WebRequests) WebRequests.Add(path);
                string[] parts = path.Substring(CdnPath.Length).Split('/');
                if (parts.Length == 2 && parts[1].StartsWith(NewestAnnounceVersion + "_") && parts[1].EndsWith(".txt"))
                    return Encoding.UTF8.GetBytes(NoticeText);
                if (parts.Length < 3 || parts[1] != NewestResourceVersion || BundleFolder == null) return null;
                if (parts.Length == 3 && parts[2] == "BuildInfo.txt") return Encoding.UTF8.GetBytes(BuildInfo());
                if (parts.Length == 4 && parts[2] == "Android" && parts[3].EndsWith(".assetbundle"))
                {
                    string file = Path.Combine(BundleFolder, Path.GetFileName(parts[3]));
                    return File.Exists(file) ? File.ReadAllBytes(file) : null;
                }
                return null;
            });
            // The login handler stays as the login area wrote it; a refusal asked for comes first.
            if (_handlers.TryGetValue((int)CToSEventCode.S_Login, out Handler login))
                On(CToSEventCode.S_Login, (session, seq, body) =>
                {
                    if (RefuseLoginWith != 0) session.Refuse((int)CToSEventCode.S_Login, seq, RefuseLoginWith, "login refused");
                    else login(session, seq, body);
                });
        }

        /// <summary>The bundle list in the form AssetBundleHandler reads: version, header, then name,1,md5,dependencies,size in name order.</summary>
        string BuildInfo()
        {
            var dependencies = new Dictionary<string, string>();
            if (ShippedBuildInfo != null && File.Exists(ShippedBuildInfo))
            {
                string[] lines = File.ReadAllText(ShippedBuildInfo).Replace("\r", "").Split('\n');
                for (int i = 2; i < lines.Length; i++)
                {
                    string[] values = lines[i].Split(',');
                    if (values.Length == 5) dependencies[values[0]] = values[3];
                }
            }
            var files = new List<string>(Directory.GetFiles(BundleFolder, "*.assetbundle"));
            files.Sort(StringComparer.Ordinal);
            var text = new StringBuilder();
            text.Append(NewestResourceVersion).Append('\n').Append("BundleName,IsAllInOne,MD5,Dependencies,Size\n");
            foreach (string file in files)
            {
                string name = Path.GetFileNameWithoutExtension(file);
                byte[] data = File.ReadAllBytes(file);
                dependencies.TryGetValue(name, out string depends);
                text.Append(name).Append(",1,").Append(Convert.ToHexStringLower(MD5.HashData(data)))
                    .Append(',').Append(depends ?? "").Append(',').Append(data.Length).Append('\n');
            }
            return text.ToString();
        }

        static string Quote(string value)
        {
            return "\"" + (value ?? "").Replace("\\", "\\\\").Replace("\"", "\\\"") + "\"";
        }
    }
}
