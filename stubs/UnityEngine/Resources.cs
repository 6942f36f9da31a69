// Stand-in for UnityEngine.Resources: loads the files under <Application's app folder>/Resources
// (the build copies the game's Resources folder there) by path without extension, without case,
// in the formats AssetLoader reads. Resources.Load<T> of a Component type gives that component of
// the prefab, as Unity does. A path that names nothing loads as null.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly Dictionary<string, Object> _assets = new Dictionary<string, Object>();

        internal static string Root { get { return Path.Combine(Application.AppRoot, "Resources"); } }

        public static Object Load(string path) { return Load(path, typeof(Object)); }

        public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }

        public static Object Load(string path, Type systemTypeInstance)
        {
            if (path == null) throw new ArgumentNullException("path");
            if (systemTypeInstance == null) throw new NullReferenceException("The input type cannot be null.");
            foreach (AssetEntry entry in Find(path))
            {
                if (!AssetLoader.CanGive(entry, systemTypeInstance)) continue;
                Object asset = AssetLoader.Load(entry, systemTypeInstance, _assets);
                if (asset != null) return asset;
            }
            return null;
        }

        /// <summary>Forgets the loaded assets; objects still held stay valid and a later Load reads the file again.</summary>
        public static AsyncOperation UnloadUnusedAssets()
        {
            _assets.Clear();
            return new AsyncOperation { done = true };
        }

        // The files at "a/b/name.*" under Root, each folder and name matched without case.
        static List<AssetEntry> Find(string path)
        {
            var found = new List<AssetEntry>();
            string[] parts = path.Replace('\\', '/').Trim('/').Split('/');
            string dir = Root;
            for (int i = 0; i < parts.Length - 1; i++)
            {
                if (!Directory.Exists(dir)) return found;
                string match = null;
                foreach (string sub in Directory.GetDirectories(dir))
                {
                    if (string.Equals(Path.GetFileName(sub), parts[i], StringComparison.OrdinalIgnoreCase))
                    {
                        match = sub;
                        break;
                    }
                }
                if (match == null) return found;
                dir = match;
            }
            if (!Directory.Exists(dir)) return found;
            string name = parts[parts.Length - 1];
            var files = new List<string>(Directory.GetFiles(dir));
            files.Sort(StringComparer.Ordinal);
            foreach (string file in files)
            {
                string fileName = Path.GetFileName(file);
                if (!string.Equals(AssetLoader.NameOf(fileName), name, StringComparison.OrdinalIgnoreCase)) continue;
                string full = file;
                found.Add(new AssetEntry
                {
                    Name = AssetLoader.NameOf(fileName),
                    Path = full,
                    Extension = AssetLoader.ExtensionOf(fileName),
                    Read = () => File.ReadAllBytes(full)
                });
            }
            return found;
        }
    }
}
