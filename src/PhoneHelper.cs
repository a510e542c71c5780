/*
 * Bridges login, tracking and device queries. Both login calls post the same "login" request, and
 * Login_CallBack copies the returned user id into LvDB and SettingDB; the tracking calls only
 * write to the log. The loading timer needs GetTimingTrackLoadingStart before
 * GetTimingTrackLoading. Several public fields are filled from replies elsewhere, such as
 * HasCheckMission by MissionDB and m_Theme by LvDB.
 */
using System;
using System.Collections;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Xml;
using UnityEngine;

/// <summary>
/// The phone side: tracking, login calls and device flags. The calls that the phone's own
/// code would take log what they would hand to it.
/// </summary>
public class PhoneHelper
{
    private ControlMgr m_ControlMgr;

    public PhoneHelper(ControlMgr controlMgr)
    {
        m_ControlMgr = controlMgr;
    }

    public string AdminTestValue;
    public bool AutoCheckMission;
    public bool canAutoLoad;
    public bool CheckingVersion;
    public string ClickAdType;
    public bool HasCheckAd;
    public bool HasCheckMission;
    public int HasEnterGame;
    public bool HasMissionInfo;
    public bool IfFacebookBonus;
    /// <summary>
    /// These three hold the text "false" rather than a bool.
    /// </summary>
    public string IsADBackLobby = "false";
    public string IsADLoadingLobby = "false";
    public string IsADLobby = "false";
    public string m_Desc = string.Empty;
    public bool m_IsCheckFrist = true;
    public bool m_IsCheckFrist2 = true;
    public long m_StartTimeLoading;
    public int m_Theme;
    public bool reLoadOK;

    public string CalculateMD5Hash(string input)
    {
        // Uppercase hex of the MD5 of the input's UTF-8 bytes, 32 characters.
        return Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(input)));
    }

    public void CallFacebookLogin(string userId, string fbId, string token)
    {
        Hashtable fields = new Hashtable();
        fields.Add("uid", userId);
        fields.Add("fbid", fbId);
        fields.Add("token", token);
        m_ControlMgr.m_WebHelper.F_PostInfoGetResult("login", fields, Login_CallBack, false);
    }

    public void CallGuestLogin(string userId)
    {
        Hashtable fields = new Hashtable();
        fields.Add("uid", userId);
        fields.Add("fbid", string.Empty);
        fields.Add("token", string.Empty);
        // A guest login is the Facebook request with an empty fbid and token.
        m_ControlMgr.m_WebHelper.F_PostInfoGetResult("login", fields, Login_CallBack, false);
    }

    public void CallNormetiaAnalysislog(string type, string value = null)
    {
        Debug.Log("[phone] CallNormetiaAnalysislog " + type + " " + value);
    }

    public void CheckAppNum()
    {
        Debug.Log("[phone] CheckAppNum");
    }

    public void F_GcmCleam()
    {
        Debug.Log("[phone] F_GcmCleam");
    }

    public long F_GetCanUseSpace()
    {
        // Creates the folder first so the drive query has an existing path; returns that drive's
        // free bytes.
        Directory.CreateDirectory(Application.persistentDataPath);
        return new DriveInfo(Application.persistentDataPath).AvailableFreeSpace;
    }

    public void F_MoneyNotEnoughVideoFisrtRequest(bool flag)
    {
        Debug.Log("[phone] F_MoneyNotEnoughVideoFisrtRequest " + flag);
    }

    public void GetEventTrack(string action, string category, string label, long value)
    {
        Debug.Log("[phone] GetEventTrack " + action + " " + category + " " + label + " " + value);
    }

    public void GetFBInfo()
    {
        // The Graph API's raw reply is only logged.
        m_ControlMgr.m_FbHelper.FB_GetUserNickNameAndFriend(json => Debug.Log("[phone] GetFBInfo " + json));
    }

    /// <summary>
    /// The time since GetTimingTrackLoadingStart, in milliseconds, tracked once.
    /// </summary>
    public void GetTimingTrackLoading()
    {
        // Example: started at 1000 and called at 3500, this logs 2500. With no start since the
        // last call, the start is 0 and the log shows the full Unix time in milliseconds.
        Debug.Log("[phone] GetTimingTrackLoading " + (DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() - m_StartTimeLoading));
        // Reset so a second call does not reuse the same start.
        m_StartTimeLoading = 0L;
    }

    public void GetTimingTrackLoadingStart()
    {
        m_StartTimeLoading = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
        Debug.Log("[phone] GetTimingTrackLoadingStart");
    }

    public void GetTimingTrackQuit()
    {
        Debug.Log("[phone] GetTimingTrackQuit");
    }

    /// <summary>
    /// Stores the user id that the server answers to a login.
    /// </summary>
    private void Login_CallBack(string xml)
    {
        XmlDocument doc = new XmlDocument();
        doc.LoadXml(xml);
        // The reply must have root/user with an id attribute, or this throws before anything is
        // stored.
        string id = doc.SelectSingleNode("root/user").Attributes["id"].Value;
        m_ControlMgr.m_DBMgr.m_LvDB.V_UserId = id;
        m_ControlMgr.m_DBMgr.m_SettingDB.V_UsedUserId = id;
        // Writes PlayerPrefs to disk now rather than at quit.
        PlayerPrefs.Save();
    }
}
