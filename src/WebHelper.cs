using System;
using System.Collections;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using Happy;
using UnityEngine;

/// <summary>
/// Posts actions to the game server (the address in Resources "ServerSetting") and hands the
/// reply to the callback on the main thread.
/// </summary>
public class WebHelper
{
    public bool V_IfDisconnect;

    private static readonly HttpClient m_Client = new HttpClient();
    private ControlMgr m_ControlMgr;

    public WebHelper(ControlMgr controlMgr)
    {
        m_ControlMgr = controlMgr;
    }

    /// <summary>
    /// The server's address, ending in '/'.
    /// </summary>
    public static string V_ServerUrl
    {
        get
        {
            TextAsset setting = Resources.Load("ServerSetting") as TextAsset;
            return setting.text.Trim();
        }
    }

    public void F_PostInfoGetResult(string action, Hashtable parameters, NetManager.RequestCallbackStringTable callback, bool flag)
    {
        Dictionary<string, string> fields = new Dictionary<string, string>();
        if (parameters != null)
        {
            foreach (DictionaryEntry entry in parameters)
            {
                fields[entry.Key.ToString()] = entry.Value == null ? string.Empty : entry.Value.ToString();
            }
        }
        Task<string> task = Post(V_ServerUrl + action, fields);
        m_ControlMgr.StartCoroutine(WaitResult(action, task, callback));
    }

    private static async Task<string> Post(string url, Dictionary<string, string> fields)
    {
        HttpResponseMessage response = await m_Client.PostAsync(url, new FormUrlEncodedContent(fields));
        response.EnsureSuccessStatusCode();
        return await response.Content.ReadAsStringAsync();
    }

    private IEnumerator WaitResult(string action, Task<string> task, NetManager.RequestCallbackStringTable callback)
    {
        // A reply is never handed over in the frame that asked for it, even when the request has
        // already completed: the lobby's Start posts its sync before it registers for the events
        // that the sync's callbacks send.
        do
        {
            yield return null;
        }
        while (!task.IsCompleted);
        if (task.IsFaulted || task.IsCanceled)
        {
            Debug.LogError("request " + action + " failed: " + (task.Exception != null ? task.Exception.GetBaseException().Message : "canceled"));
            if (V_IfDisconnect)
            {
                m_ControlMgr.m_AlertMgr.F_ShowAlert(EM_AlertStyle.GameSysErr, action);
            }
            yield break;
        }
        if (callback != null)
        {
            callback(task.Result);
        }
    }
}
