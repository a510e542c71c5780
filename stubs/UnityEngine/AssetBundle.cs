// Stand-in for the Unity engine (UnityEngine): AssetBundle, a "res pack" the game downloads.
// Here a res pack file is a zip archive; LoadAsset(name) finds an entry by its path, its file
// name, or its file name without extension (ignoring case) and makes it by extension
// (.txt/.xml/.csv/.json/.bytes -> TextAsset, .png/.jpg -> Texture2D, .wav/.mp3/.ogg -> AudioClip,
// named after the file). As in Unity, the same file cannot be loaded twice before Unload.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
    public class AssetBundle : Object
    {
        private static readonly HashSet<string> s_OpenFiles = new HashSet<string>(StringComparer.Ordinal);

        private readonly Dictionary<string, byte[]> m_Entries = new Dictionary<string, byte[]>(StringComparer.OrdinalIgnoreCase);
        private readonly Dictionary<string, Object> m_Loaded = new Dictionary<string, Object>(StringComparer.OrdinalIgnoreCase);
        private string m_File;
        private bool m_Unloaded;

        private AssetBundle()
        {
        }

        public static AssetBundle LoadFromFile(string path)
        {
            string full = Path.GetFullPath(path);
            if (!File.Exists(full))
            {
                Debug.LogError("Unable to open archive file: " + path);
                return null;
            }
            // A clash is judged by full file path only, so a copy of the same pack at another path
            // loads again, whereas Unity refuses a second bundle whose contents are already
            // loaded, wherever its file lies.
            if (s_OpenFiles.Contains(full))
            {
                Debug.LogError("The AssetBundle '" + path + "' can't be loaded because another AssetBundle with the same files is already loaded.");
                return null;
            }
            AssetBundle bundle = Read(File.ReadAllBytes(full), path);
            if (bundle != null)
            {
                bundle.m_File = full;
                bundle.m_Name = Path.GetFileName(full);
                s_OpenFiles.Add(full);
            }
            return bundle;
        }

        private static AssetBundle Read(byte[] data, string from)
        {
            AssetBundle bundle = new AssetBundle();
            try
            {
                using (ZipArchive zip = new ZipArchive(new MemoryStream(data), ZipArchiveMode.Read))
                {
                    foreach (ZipArchiveEntry entry in zip.Entries)
                    {
                        if (entry.FullName.EndsWith("/"))
                        {
                            continue;
                        }
                        using (Stream s = entry.Open())
                        {
                            MemoryStream m = new MemoryStream();
                            s.CopyTo(m);
                            bundle.m_Entries[entry.FullName.Replace('\\', '/')] = m.ToArray();
                        }
                    }
                }
            }
            catch (InvalidDataException)
            {
                Debug.LogError("Failed to read data for the AssetBundle (" + from + "): not a res pack.");
                return null;
            }
            return bundle;
        }

        public Object LoadAsset(string name)
        {
            return LoadAsset(name, typeof(Object));
        }

        public T LoadAsset<T>(string name) where T : Object
        {
            return LoadAsset(name, typeof(T)) as T;
        }

        private Object LoadAsset(string name, Type type)
        {
            if (m_Unloaded)
            {
                Debug.LogError("AssetBundle '" + m_Name + "' was unloaded; cannot load '" + name + "'.");
                return null;
            }
            if (string.IsNullOrEmpty(name))
            {
                return null;
            }
            string wanted = name.Replace('\\', '/');
            foreach (int pass in new int[] { 0, 1, 2 })
            {
                foreach (KeyValuePair<string, byte[]> entry in m_Entries)
                {
                    string candidate = pass == 0 ? entry.Key
                        : pass == 1 ? Path.GetFileName(entry.Key)
                        : Path.GetFileNameWithoutExtension(entry.Key);
                    if (!string.Equals(candidate, wanted, StringComparison.OrdinalIgnoreCase))
                    {
                        continue;
                    }
                    Object obj = Make(entry.Key, entry.Value);
                    if (type.IsInstanceOfType(obj))
                    {
                        return obj;
                    }
                }
            }
            return null;
        }

        private Object Make(string entryName, byte[] bytes)
        {
            Object obj;
            if (m_Loaded.TryGetValue(entryName, out obj) && !IsNull(obj))
            {
                return obj;
            }
            obj = AssetFiles.Make(Path.GetFileName(entryName), bytes);
            if (!(obj is null))
            {
                m_Loaded[entryName] = obj;
            }
            return obj;
        }

        /// <summary>Closes the pack; with true, the assets loaded from it are destroyed too.</summary>
        public void Unload(bool unloadAllLoadedObjects)
        {
            if (m_Unloaded)
            {
                return;
            }
            m_Unloaded = true;
            if (m_File != null)
            {
                s_OpenFiles.Remove(m_File);
            }
            if (unloadAllLoadedObjects)
            {
                foreach (Object obj in m_Loaded.Values)
                {
                    obj.m_Destroyed = true;
                }
            }
            m_Loaded.Clear();
            m_Destroyed = true;
        }

        /// <summary>
        /// Unity's AssetBundle has no such member; it forgets every open path, so any file can be
        /// loaded again even while older bundles from it have not been unloaded.
        /// </summary>
        internal static void ResetState()
        {
            s_OpenFiles.Clear();
        }
    }
}
