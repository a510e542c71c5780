/*
 * Downloads through one shared HttpClient and waits for each task in a coroutine on ControlMgr, so
 * saving, pack loading and callbacks run on Unity's main thread. Res packs are cached by name
 * after their first load from persistent data; the readers load on demand and return null when the
 * pack or asset is missing. Failed downloads are logged, save nothing and skip the callback.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;
using UnityEngine;

/// <summary>
/// Downloads files and res packs from the game server into persistent data, and reads them.
/// </summary>
public class ResHelper
{
    public int IconDownLoadNum;
    public bool IconDownLoadStart;
    public List<string> ListQueue = new List<string>();
    public long V_DownFileSize;
    public bool V_IsDownFile;
    public bool m_IfDownLoadNExtLevel;

    private static readonly HttpClient m_Client = new HttpClient();
    private ControlMgr m_ControlMgr;
    /// <summary>
    /// Entries can be null if AssetBundle.LoadFromFile returned none; LoadResPack tries those
    /// again.
    /// </summary>
    private Dictionary<string, AssetBundle> m_ResPacks = new Dictionary<string, AssetBundle>();

    public ResHelper(ControlMgr controlMgr)
    {
        m_ControlMgr = controlMgr;
    }

    /// <summary>
    /// Where a res pack is kept: persistent data "ms2/NAME.ab".
    /// </summary>
    public static string F_GetResPackPath(string packName)
    {
        return Path.Combine(Application.persistentDataPath, "ms2", packName + ".ab");
    }

    private static string F_GetFullUrl(string url)
    {
        // A URL starting with "http" is used as is; otherwise leading slashes are dropped and it
        // is appended to the server URL, so "/res/a.png" becomes the server URL plus "res/a.png".
        return url.StartsWith("http") ? url : WebHelper.V_ServerUrl + url.TrimStart('/');
    }

    public void F_StartDownLoadResPack(string url, string savePath, string packName, Action<string> callback)
    {
        V_IsDownFile = true;
        Task<byte[]> task = m_Client.GetByteArrayAsync(F_GetFullUrl(url));
        m_ControlMgr.StartCoroutine(WaitResPack(task, savePath, packName, callback));
    }

    private IEnumerator WaitResPack(Task<byte[]> task, string savePath, string packName, Action<string> callback)
    {
        while (!task.IsCompleted)
        {
            yield return null;
        }
        // Both flags clear on success and failure alike.
        V_IsDownFile = false;
        m_IfDownLoadNExtLevel = false;
        if (task.IsFaulted || task.IsCanceled)
        {
            Debug.LogError("res pack " + packName + " failed to download");
            yield break;
        }
        // savePath is relative to persistent data, while LoadResPack reads from F_GetResPackPath,
        // so the new file is the one loaded only when savePath is "ms2/" plus packName plus ".ab".
        string path = Path.Combine(Application.persistentDataPath, savePath);
        Directory.CreateDirectory(Path.GetDirectoryName(path));
        File.WriteAllBytes(path, task.Result);
        LoadResPack(packName);
        if (callback != null)
        {
            // The callback gets the downloaded byte count as text.
            callback(task.Result.Length.ToString());
        }
    }

    private AssetBundle LoadResPack(string packName)
    {
        // A cached pack is returned without touching the file; a null entry is loaded again.
        if (!m_ResPacks.ContainsKey(packName) || m_ResPacks[packName] == null)
        {
            if (!F_IsExitsResPackFile(packName))
            {
                return null;
            }
            m_ResPacks[packName] = AssetBundle.LoadFromFile(F_GetResPackPath(packName));
        }
        return m_ResPacks[packName];
    }

    public void F_CleanAllLoadResPack()
    {
        foreach (AssetBundle pack in m_ResPacks.Values)
        {
            if (pack != null)
            {
                // Unload(false) frees the packs but keeps assets already taken from them.
                pack.Unload(false);
            }
        }
        m_ResPacks.Clear();
    }

    public bool F_IsExitsResPackFile(string packName)
    {
        return File.Exists(F_GetResPackPath(packName));
    }

    public bool F_IsHasMissionRes(string missionName)
    {
        // True only for a pack loaded into the cache, not for a file on disk alone.
        return m_ResPacks.ContainsKey(missionName) && m_ResPacks[missionName] != null;
    }

    public string F_GetStringInResPack(string packName, string resName)
    {
        AssetBundle pack = LoadResPack(packName);
        // Null when the pack or asset is missing or the asset is not of the asked type.
        TextAsset textAsset = pack == null ? null : pack.LoadAsset(resName) as TextAsset;
        return textAsset == null ? null : textAsset.text;
    }

    public AudioClip F_GetAudioClipInResPack(string packName, string resName)
    {
        AssetBundle pack = LoadResPack(packName);
        return pack == null ? null : pack.LoadAsset(resName) as AudioClip;
    }

    public Texture2D F_GetTextureInResPack(string packName, string resName)
    {
        AssetBundle pack = LoadResPack(packName);
        return pack == null ? null : pack.LoadAsset(resName) as Texture2D;
    }

    public void F_DeleteOldFile(string folder, int days)
    {
        string dir = Path.Combine(Application.persistentDataPath, folder);
        if (!Directory.Exists(dir))
        {
            return;
        }
        foreach (string file in Directory.GetFiles(dir))
        {
            // Compares last write times: with days 7, a file written 8 days ago is deleted and one
            // written 6 days ago stays. Subfolders are not visited.
            if ((DateTime.Now - File.GetLastWriteTime(file)).TotalDays > days)
            {
                File.Delete(file);
            }
        }
    }

    /// <summary>
    /// savePath defaults to the URL's file name. The URL stays in ListQueue until its download
    /// ends; each file saved counts in IconDownLoadNum.
    /// </summary>
    public void F_DownLoadFile(string url, string savePath, Action<string> callback)
    {
        if (savePath == string.Empty)
        {
            // Example: "img/icons/a.png" is saved as "a.png" at the top of persistent data.
            savePath = Path.GetFileName(url);
        }
        // Added once per call, so two downloads of one URL leave two entries, each removed as one
        // ends.
        ListQueue.Add(url);
        Task<byte[]> task = m_Client.GetByteArrayAsync(F_GetFullUrl(url));
        m_ControlMgr.StartCoroutine(WaitFile(task, url, savePath, callback));
    }

    private IEnumerator WaitFile(Task<byte[]> task, string url, string savePath, Action<string> callback)
    {
        while (!task.IsCompleted)
        {
            yield return null;
        }
        // Removed before the outcome check, so failed downloads leave the queue too but are not
        // counted.
        ListQueue.Remove(url);
        if (task.IsFaulted || task.IsCanceled)
        {
            Debug.LogError("file " + url + " failed to download");
            yield break;
        }
        string path = Path.Combine(Application.persistentDataPath, savePath);
        Directory.CreateDirectory(Path.GetDirectoryName(path));
        File.WriteAllBytes(path, task.Result);
        IconDownLoadNum++;
        if (callback != null)
        {
            callback(savePath);
        }
    }

    public bool F_IsExitsFileInRes(string path)
    {
        return File.Exists(Path.Combine(Application.persistentDataPath, path));
    }

    public Texture2D F_LoadImgFromResFile(string path)
    {
        string file = Path.Combine(Application.persistentDataPath, path);
        if (!File.Exists(file))
        {
            return null;
        }
        // LoadImage replaces the texture's size with the image's own.
        Texture2D texture = new Texture2D(2, 2);
        texture.LoadImage(File.ReadAllBytes(file));
        return texture;
    }

    public void F_SaveImgFromTexture(string path, Texture2D texture)
    {
        string file = Path.Combine(Application.persistentDataPath, path);
        Directory.CreateDirectory(Path.GetDirectoryName(file));
        // Always PNG bytes, whatever extension path has.
        File.WriteAllBytes(file, texture.EncodeToPNG());
    }
}
