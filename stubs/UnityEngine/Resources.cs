// Stand-in for the Unity engine (UnityEngine): Resources.Load, which reads the game's built-in
// assets. It looks first at the objects registered with the hook Resources.Register(path, obj),
// then at the files under Resources.Folder (default: the folder "Resources" beside the running
// program, where src/Resources is copied). Paths have no extension and '/' between folders, and
// are matched ignoring case. A .txt/.xml/.csv/.json/.bytes file loads as a TextAsset, .png/.jpg
// as a Texture2D, .wav/.mp3/.ogg as an AudioClip; the same file gives the same object each time.
// Hook Resources.NewPrefab(path) makes a prefab asset: a GameObject outside the scene (no Awake,
// no Update, not found by Find, kept across scene loads) to be built up and then Instantiate'd;
// a GameObject made and parented under it becomes part of the asset too.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Resources
    {
        private static readonly Dictionary<string, Object> s_Registered =
            new Dictionary<string, Object>(StringComparer.OrdinalIgnoreCase);
        private static readonly Dictionary<string, Object> s_FromFiles =
            new Dictionary<string, Object>(StringComparer.OrdinalIgnoreCase);
        private static string s_Folder;

        /// <summary>Where the built-in asset files are; default AppContext.BaseDirectory/Resources.</summary>
        public static string Folder
        {
            get { return s_Folder ?? Path.Combine(AppContext.BaseDirectory, "Resources"); }
            set { s_Folder = value; }
        }

        public static Object Load(string path)
        {
            string key = Normalize(path);
            Object obj;
            if (s_Registered.TryGetValue(key, out obj) && !IsNullObject(obj))
            {
                return obj;
            }
            string file = FindFile(key);
            if (file == null)
            {
                return null;
            }
            if (s_FromFiles.TryGetValue(file, out obj) && !IsNullObject(obj))
            {
                return obj;
            }
            obj = AssetFiles.Make(Path.GetFileName(file), File.ReadAllBytes(file));
            if (!(obj is null))
            {
                s_FromFiles[file] = obj;
            }
            return obj;
        }

        public static T Load<T>(string path) where T : Object
        {
            return Load(path) as T;
        }

        /// <summary>Hook: Load(path) returns obj. A GameObject becomes a prefab asset (see NewPrefab).</summary>
        public static void Register(string path, Object obj)
        {
            GameObject go = obj as GameObject;
            if (!(go is null) && !go.m_IsAsset)
            {
                if (!(go.m_Transform.m_Parent is null))
                {
                    go.m_Transform.SetParent(null, false);
                }
                List<KeyValuePair<GameObject, bool>> before = EngineLoop.ActiveSnapshot(go);
                go.SetAssetRecursive(true);
                EngineLoop.ApplyActiveChange(before);
            }
            s_Registered[Normalize(path)] = obj;
        }

        /// <summary>Hook: a new prefab asset named after the path's last part, registered at path (if not null).</summary>
        public static GameObject NewPrefab(string path)
        {
            string key = path == null ? "Prefab" : Normalize(path);
            GameObject go = new GameObject(key.Substring(key.LastIndexOf('/') + 1));
            go.m_IsAsset = true;
            if (path != null)
            {
                s_Registered[key] = go;
            }
            return go;
        }

        internal static void ResetState()
        {
            s_Registered.Clear();
            s_FromFiles.Clear();
            s_Folder = null;
        }

        private static bool IsNullObject(Object obj)
        {
            return obj is null || obj.m_Destroyed;
        }

        private static string Normalize(string path)
        {
            return (path ?? string.Empty).Replace('\\', '/').Trim().Trim('/');
        }

        /// <summary>The file for a path without extension, every part matched ignoring case.</summary>
        private static string FindFile(string path)
        {
            string dir = Folder;
            if (!Directory.Exists(dir) || path.Length == 0)
            {
                return null;
            }
            string[] parts = path.Split('/');
            for (int i = 0; i < parts.Length - 1; i++)
            {
                string next = null;
                foreach (string sub in Directory.GetDirectories(dir))
                {
                    if (string.Equals(Path.GetFileName(sub), parts[i], StringComparison.OrdinalIgnoreCase))
                    {
                        next = sub;
                        break;
                    }
                }
                if (next == null)
                {
                    return null;
                }
                dir = next;
            }
            string last = parts[parts.Length - 1];
            List<string> files = new List<string>(Directory.GetFiles(dir));
            files.Sort(StringComparer.Ordinal);
            foreach (string file in files)
            {
                if (string.Equals(Path.GetFileNameWithoutExtension(file), last, StringComparison.OrdinalIgnoreCase)
                    && AssetFiles.IsKnown(file))
                {
                    return file;
                }
            }
            return null;
        }
    }

    /// <summary>Turns an asset file into its engine object by its extension.</summary>
    internal static class AssetFiles
    {
        internal static bool IsKnown(string fileName)
        {
            switch (Path.GetExtension(fileName).ToLowerInvariant())
            {
                case ".txt":
                case ".xml":
                case ".csv":
                case ".json":
                case ".bytes":
                case ".png":
                case ".jpg":
                case ".jpeg":
                case ".wav":
                case ".mp3":
                case ".ogg":
                    return true;
                default:
                    return false;
            }
        }

        internal static Object Make(string fileName, byte[] bytes)
        {
            string name = Path.GetFileNameWithoutExtension(fileName);
            string ext = Path.GetExtension(fileName).ToLowerInvariant();
            switch (ext)
            {
                case ".txt":
                case ".xml":
                case ".csv":
                case ".json":
                case ".bytes":
                    return new TextAsset(name, bytes);
                case ".png":
                case ".jpg":
                case ".jpeg":
                    Texture2D texture = new Texture2D(2, 2);
                    texture.LoadImage(bytes);
                    texture.m_Name = name;
                    return texture;
                case ".wav":
                case ".mp3":
                case ".ogg":
                    return AudioClip.FromFile(name, bytes, ext);
                default:
                    return null;
            }
        }
    }
}
