// Stand-in for UnityEngine.AssetBundle, AssetBundleCreateRequest and AssetBundleRequest. Unity's
// bundle format is the engine's own, so a bundle here is a zip archive (System.IO.Compression) of
// asset files read by AssetLoader; the archive comment, when there is one, names the bundle (else
// the file name does). Asset names are matched without case, by file name or by path inside the
// archive. Async loads complete at the end of the frame they were started in.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
    public class AssetBundle : Object
    {
        static readonly List<AssetBundle> _loaded = new List<AssetBundle>();

        readonly Dictionary<string, List<AssetEntry>> _entries = new Dictionary<string, List<AssetEntry>>();
        readonly Dictionary<string, Object> _assets = new Dictionary<string, Object>();
        bool _unloaded;

        public AssetBundle() { }

        public static AssetBundle LoadFromFile(string path)
        {
            string file = Application.LocalPath(path ?? string.Empty);
            if (!File.Exists(file))
            {
                Debug.LogError("Unable to open archive file: " + path);
                return null;
            }
            return FromBytes(File.ReadAllBytes(file), Path.GetFileNameWithoutExtension(file));
        }

        public static AssetBundle LoadFromMemory(byte[] binary)
        {
            if (binary == null) throw new ArgumentNullException("binary");
            return FromBytes((byte[])binary.Clone(), string.Empty);
        }

        public static AssetBundleCreateRequest LoadFromFileAsync(string path)
        {
            var request = new AssetBundleCreateRequest();
            FramePump.endOfFrameActions.Add(() => request.Complete(LoadFromFile(path)));
            return request;
        }

        public static AssetBundleCreateRequest LoadFromMemoryAsync(byte[] binary)
        {
            if (binary == null) throw new ArgumentNullException("binary");
            byte[] copy = (byte[])binary.Clone();
            var request = new AssetBundleCreateRequest();
            FramePump.endOfFrameActions.Add(() => request.Complete(FromBytes(copy, string.Empty)));
            return request;
        }

        static AssetBundle FromBytes(byte[] data, string fallbackName)
        {
            ZipArchive zip;
            try
            {
                zip = new ZipArchive(new MemoryStream(data, false), ZipArchiveMode.Read);
            }
            catch (InvalidDataException)
            {
                Debug.LogError("Failed to decompress data for the AssetBundle '" + fallbackName + "'.");
                return null;
            }
            var bundle = new AssetBundle();
            bundle.name = string.IsNullOrEmpty(zip.Comment) ? fallbackName : zip.Comment;
            foreach (ZipArchiveEntry zipEntry in zip.Entries)
            {
                string path = zipEntry.FullName.Replace('\\', '/');
                if (path.EndsWith("/")) continue;
                ZipArchiveEntry source = zipEntry;
                var entry = new AssetEntry
                {
                    Name = AssetLoader.NameOf(path),
                    Path = path,
                    Extension = AssetLoader.ExtensionOf(path),
                    Read = () =>
                    {
                        using (Stream s = source.Open())
                        using (var ms = new MemoryStream())
                        {
                            s.CopyTo(ms);
                            return ms.ToArray();
                        }
                    }
                };
                string lower = path.ToLowerInvariant();
                bundle.Index(entry.Name.ToLowerInvariant(), entry);
                bundle.Index(lower, entry);
                if (entry.Extension.Length > 0) bundle.Index(lower.Substring(0, lower.Length - entry.Extension.Length), entry);
            }
            _loaded.Add(bundle);
            return bundle;
        }

        void Index(string key, AssetEntry entry)
        {
            if (!_entries.TryGetValue(key, out List<AssetEntry> list)) _entries[key] = list = new List<AssetEntry>();
            if (!list.Contains(entry)) list.Add(entry);
        }

        public Object LoadAsset(string name) { return LoadAsset(name, typeof(Object)); }

        public Object LoadAsset(string name, Type type)
        {
            if (string.IsNullOrEmpty(name)) throw new ArgumentException("The input asset name cannot be null or empty.");
            if (type == null) throw new NullReferenceException("The input type cannot be null.");
            if (_unloaded)
            {
                Debug.LogError("This AssetBundle has been unloaded: " + this.name);
                return null;
            }
            if (!_entries.TryGetValue(name.Replace('\\', '/').ToLowerInvariant(), out List<AssetEntry> list)) return null;
            foreach (AssetEntry entry in list)
            {
                if (!AssetLoader.CanGive(entry, type)) continue;
                Object asset = AssetLoader.Load(entry, type, _assets);
                if (asset != null) return asset;
            }
            return null;
        }

        public AssetBundleRequest LoadAssetAsync(string name) { return LoadAssetAsync(name, typeof(Object)); }

        public AssetBundleRequest LoadAssetAsync<T>(string name) where T : Object { return LoadAssetAsync(name, typeof(T)); }

        public AssetBundleRequest LoadAssetAsync(string name, Type type)
        {
            if (string.IsNullOrEmpty(name)) throw new ArgumentException("The input asset name cannot be null or empty.");
            var request = new AssetBundleRequest();
            FramePump.endOfFrameActions.Add(() => request.Complete(LoadAsset(name, type)));
            return request;
        }

        /// <summary>Frees the bundle; with true the assets loaded from it are destroyed too.</summary>
        public void Unload(bool unloadAllLoadedObjects)
        {
            if (_unloaded) return;
            _unloaded = true;
            _loaded.Remove(this);
            if (unloadAllLoadedObjects)
                foreach (Object asset in _assets.Values) asset.DestroyNow();
            _assets.Clear();
        }

        // For a prefab's {"asset":"bundleName/assetName"} reference: the asset in a loaded bundle of that name.
        internal static Object LoadFromLoadedBundle(string bundleName, string assetName, Type type)
        {
            // A bundle read from memory without a naming comment may be the one meant.
            foreach (bool byName in new[] { true, false })
            {
                for (int i = _loaded.Count - 1; i >= 0; i--)
                {
                    AssetBundle bundle = _loaded[i];
                    if (byName ? !string.Equals(bundle.name, bundleName, StringComparison.OrdinalIgnoreCase) : !string.IsNullOrEmpty(bundle.name)) continue;
                    Object asset = bundle.LoadAsset(assetName, type);
                    if (asset != null) return asset;
                }
            }
            return null;
        }
    }

    public class AssetBundleCreateRequest : AsyncOperation
    {
        AssetBundle _bundle;

        public AssetBundle assetBundle { get { return _bundle; } }

        internal void Complete(AssetBundle bundle)
        {
            _bundle = bundle;
            done = true;
        }
    }

    public class AssetBundleRequest : AsyncOperation
    {
        Object _asset;

        public Object asset { get { return _asset; } }

        internal void Complete(Object loaded)
        {
            _asset = loaded;
            done = true;
        }
    }
}
