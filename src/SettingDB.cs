/*
 * Keeps player-side state in PlayerPrefs through typed properties (int and string keys, booleans
 * stored as 1/0) and turns server XML replies into fields. Each *_CallBack parses one reply; the
 * activity list is rebuilt and announced with an ActiveOk event, and news items and a pending
 * purchase live under their own keys. Most setters only write PlayerPrefs, and values reach disk
 * when a method here calls PlayerPrefs.Save. News items form a numbered series whose length is
 * V_NewInfoNum; F_AddNew appends to it and F_GetNewByIndex reads it newest first.
 */
using System.Collections.Generic;
using System.Xml;
using UnityEngine;

/// <summary>
/// The player's settings (kept in PlayerPrefs), tutorial flags, activities, news and purchases.
/// </summary>
public class SettingDB : DataBase
{
    /// <summary>
    /// Filled from one root/activity/item element; Type is what F_GetActiveEff matches on.
    /// </summary>
    public class ActivityInfo
    {
        public string ActiveImgAdd;
        public string GotoImgAdd;
        public float Rate;
        public float RateFirst;
        public int Type;
        public float Eff;
    }

    public class NewsInfo
    {
        public string NewsTime;
        public string NewsBody;
    }

    /// <summary>
    /// The five fields GetLastPurchase splits out of the stored purchase string, in order.
    /// </summary>
    public class LastPurchaseInfo
    {
        public int PurchaseType;
        public string PurchaseValue1;
        public string PurchaseValue2;
        public string PurchaseValue3;
        public string PurchaseValue4;
    }

    /// <summary>
    /// Replaced wholesale by each ActivityPurchases_CallBack; indexes 0..V_ActivityInfoNum-1 are
    /// valid for F_GetActiveByIndex.
    /// </summary>
    private List<ActivityInfo> m_ActivityList = new List<ActivityInfo>();
    private string m_PreferentialInfo;
    private string m_DailyTasks;
    public string FiristBuy_pid;
    public long FirstBuy_remainder;
    public string IsAd;
    public string SpinTurntable2_Active;
    public string SpinTurntable2_Type;
    public string SpinTurntable2_value;
    public int V_ActivityInfoNum;
    public string V_NoAlertCoins;
    public int V_ShowActiveIndex;

    /// <summary>
    /// Number of stored news items; slots 0..V_NewInfoNum-1 are kept under NewsTime_&lt;slot&gt;
    /// and NewsBody_&lt;slot&gt;.
    /// </summary>
    public int V_NewInfoNum
    {
        get { return PlayerPrefs.GetInt("V_NewInfoNum", 0); }
        set { PlayerPrefs.SetInt("V_NewInfoNum", value); }
    }

    public string V_NewsTime
    {
        get { return PlayerPrefs.GetString("V_NewsTime", "0"); }
    }

    /// <summary>
    /// Unlike the tip flags, this defaults to 1 when the key is absent.
    /// </summary>
    public int V_Effect
    {
        get { return PlayerPrefs.GetInt("V_Effect", 1); }
        set { PlayerPrefs.SetInt("V_Effect", value); }
    }

    public int V_IfNoviceTipsThird
    {
        get { return PlayerPrefs.GetInt("V_IfNoviceTipsThird", 0); }
        set { PlayerPrefs.SetInt("V_IfNoviceTipsThird", value); }
    }

    public int V_NewIfNoviceTips_00
    {
        get { return PlayerPrefs.GetInt("V_NewIfNoviceTips_00", 0); }
        set { PlayerPrefs.SetInt("V_NewIfNoviceTips_00", value); }
    }

    public int V_NewIfNoviceTips_000
    {
        get { return PlayerPrefs.GetInt("V_NewIfNoviceTips_000", 0); }
        set { PlayerPrefs.SetInt("V_NewIfNoviceTips_000", value); }
    }

    public int V_NewIfNoviceTips_1
    {
        get { return PlayerPrefs.GetInt("V_NewIfNoviceTips_1", 0); }
        set { PlayerPrefs.SetInt("V_NewIfNoviceTips_1", value); }
    }

    public int V_NewIfNoviceTips_4
    {
        get { return PlayerPrefs.GetInt("V_NewIfNoviceTips_4", 0); }
        set { PlayerPrefs.SetInt("V_NewIfNoviceTips_4", value); }
    }

    public int V_NewIfNoviceTips_7
    {
        get { return PlayerPrefs.GetInt("V_NewIfNoviceTips_7", 0); }
        set { PlayerPrefs.SetInt("V_NewIfNoviceTips_7", value); }
    }

    public int V_NewNoviceTips
    {
        get { return PlayerPrefs.GetInt("V_NewNoviceTips", 0); }
        set { PlayerPrefs.SetInt("V_NewNoviceTips", value); }
    }

    public int V_NoviceTips
    {
        get { return PlayerPrefs.GetInt("V_NoviceTips", 0); }
        set { PlayerPrefs.SetInt("V_NoviceTips", value); }
    }

    /// <summary>
    /// A missing key reads as true (stored default 1); false is written as 0.
    /// </summary>
    public bool V_TestSttep0
    {
        get { return PlayerPrefs.GetInt("V_TestSttep0", 1) == 1; }
        set { PlayerPrefs.SetInt("V_TestSttep0", value ? 1 : 0); }
    }

    public bool V_TestSttep1
    {
        get { return PlayerPrefs.GetInt("V_TestSttep1", 1) == 1; }
        set { PlayerPrefs.SetInt("V_TestSttep1", value ? 1 : 0); }
    }

    public bool V_TestSttep1D
    {
        get { return PlayerPrefs.GetInt("V_TestSttep1D", 1) == 1; }
        set { PlayerPrefs.SetInt("V_TestSttep1D", value ? 1 : 0); }
    }

    public bool V_TestSttep3
    {
        get { return PlayerPrefs.GetInt("V_TestSttep3", 1) == 1; }
        set { PlayerPrefs.SetInt("V_TestSttep3", value ? 1 : 0); }
    }

    public string V_TestInfo
    {
        get { return PlayerPrefs.GetString("V_TestInfo", "0"); }
        set { PlayerPrefs.SetString("V_TestInfo", value); }
    }

    public string V_UsedFBId
    {
        get { return PlayerPrefs.GetString("V_UsedFBId", "0"); }
        set { PlayerPrefs.SetString("V_UsedFBId", value); }
    }

    public string V_UsedUserId
    {
        get { return PlayerPrefs.GetString("V_UsedUserId", "0"); }
        set { PlayerPrefs.SetString("V_UsedUserId", value); }
    }

    /// <summary>
    /// Defaults to Guest when never stored; unlike the other setters, this one saves PlayerPrefs at
    /// once.
    /// </summary>
    public EM_AccoutStyle V_FBState
    {
        get { return (EM_AccoutStyle)PlayerPrefs.GetInt("V_FBState", (int)EM_AccoutStyle.Guest); }
        set { PlayerPrefs.SetInt("V_FBState", (int)value); PlayerPrefs.Save(); }
    }

    public void ActivityPurchases_CallBack(string xml)
    {
        XmlDocument doc = new XmlDocument();
        // LoadXml throws on malformed input before the list is touched; an item missing one of the
        // six attributes throws midway, after earlier items were already added.
        doc.LoadXml(xml);
        // Cleared before parsing so a reply replaces the previous activities rather than appending
        // to them.
        m_ActivityList.Clear();
        foreach (XmlNode item in doc.SelectNodes("root/activity/item"))
        {
            ActivityInfo info = new ActivityInfo();
            info.ActiveImgAdd = item.Attributes["ActiveImgAdd"].Value;
            info.GotoImgAdd = item.Attributes["GotoImgAdd"].Value;
            info.RateFirst = float.Parse(item.Attributes["RateFirst"].Value);
            info.Rate = float.Parse(item.Attributes["Rate"].Value);
            info.Type = int.Parse(item.Attributes["type"].Value);
            info.Eff = float.Parse(item.Attributes["eff"].Value);
            m_ActivityList.Add(info);
        }
        // The count is set before the ActiveOk event so listeners see the new total.
        V_ActivityInfoNum = m_ActivityList.Count;
        m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.ActiveOk, null);
    }

    public void DailyTasks_CallBack(string xml)
    {
        XmlNode node = Node(xml, "dailytasks");
        // When Node returns null, m_DailyTasks becomes an empty string rather than null.
        m_DailyTasks = node == null ? string.Empty : node.InnerText;
    }

    public void FirstBuy_CallBack(string xml)
    {
        XmlNode node = Node(xml, "firstbuy");
        FiristBuy_pid = Attr(node, "pid", string.Empty);
        // Parsed as a long with "0" passed as Attr's fallback; a non-numeric remainder throws
        // FormatException.
        FirstBuy_remainder = long.Parse(Attr(node, "remainder", "0"));
    }

    public void Interstitials_CallBack(string xml)
    {
        XmlNode node = Node(xml, "interstitial");
        IsAd = Attr(node, "isAd", "0");
        // The ad flags on the phone helper are kept as strings, with "false" passed as the
        // fallback for each.
        m_ControlMgr.m_PhoneHelper.IsADLobby = Attr(node, "lobby", "false");
        m_ControlMgr.m_PhoneHelper.IsADLoadingLobby = Attr(node, "loadingLobby", "false");
        m_ControlMgr.m_PhoneHelper.IsADBackLobby = Attr(node, "backLobby", "false");
    }

    public void PreferentialInfo_CallBack2(string xml)
    {
        XmlNode node = Node(xml, "preferential");
        m_PreferentialInfo = node == null ? string.Empty : node.InnerText;
    }

    /// <summary>
    /// A pending purchase is kept in PlayerPrefs "LastPurchase" as "type|value1|...|value4".
    /// </summary>
    public void DeleteLastPurchase()
    {
        // Save flushes the deletion so IfLastPurchase also reports false after a restart.
        PlayerPrefs.DeleteKey("LastPurchase");
        PlayerPrefs.Save();
    }

    public void F_FBUserLogin(bool isFacebook, string userId)
    {
        // The state setter already saves; a guest login leaves the previously stored V_UsedFBId in
        // place.
        V_FBState = isFacebook ? EM_AccoutStyle.FaceBook : EM_AccoutStyle.Guest;
        if (isFacebook)
        {
            V_UsedFBId = userId;
        }
        PlayerPrefs.Save();
    }

    public ActivityInfo F_GetActiveByIndex(int index)
    {
        return m_ActivityList[index];
    }

    public float F_GetActiveEff(int type)
    {
        // The first activity whose Type matches wins; -1 signals that no activity has that type.
        ActivityInfo info = m_ActivityList.Find(a => a.Type == type);
        return info == null ? -1f : info.Eff;
    }

    /// <summary>
    /// The bet LvDB.F_SetPlayUseBet last kept for the machine being played, 0 if none.
    /// </summary>
    public float F_GetMissionUseBet()
    {
        // The key is "MissionUseBet" followed by the current machine's name, so each machine keeps
        // its own bet.
        return PlayerPrefs.GetFloat("MissionUseBet" + m_ControlMgr.m_DBMgr.m_slotsDB.V_NowMission.name, 0f);
    }

    /// <summary>
    /// Index 0 is the newest; NewsTime is the time it came in, as V_NewsTime.
    /// </summary>
    public NewsInfo F_GetNewByIndex(int index)
    {
        // Reverses the index: with V_NewInfoNum 3, index 0 reads slot 2 (the last added) and index
        // 2 reads slot 0. An index outside 0..V_NewInfoNum-1 names an unset key, which GetString
        // returns as an empty string.
        int slot = V_NewInfoNum - 1 - index;
        NewsInfo info = new NewsInfo();
        info.NewsTime = PlayerPrefs.GetString("NewsTime_" + slot);
        info.NewsBody = PlayerPrefs.GetString("NewsBody_" + slot);
        return info;
    }

    public void F_AddNew(string body)
    {
        // Writes the new item at the current count, then bumps the count. With 2 items stored, the
        // body goes to NewsBody_2 and V_NewInfoNum becomes 3.
        int slot = V_NewInfoNum;
        // Local time joined by underscores, with month, day, hour, minute and second unpadded.
        PlayerPrefs.SetString("NewsTime_" + slot, System.DateTime.Now.ToString("yyyy_M_d_H_m_s"));
        PlayerPrefs.SetString("NewsBody_" + slot, body);
        V_NewInfoNum = slot + 1;
        PlayerPrefs.Save();
    }

    public LastPurchaseInfo GetLastPurchase()
    {
        // Expects at least five '|'-separated parts. Check IfLastPurchase first, because an absent
        // key reads as an empty string and int.Parse of it throws FormatException.
        string[] values = PlayerPrefs.GetString("LastPurchase").Split('|');
        LastPurchaseInfo info = new LastPurchaseInfo();
        info.PurchaseType = int.Parse(values[0]);
        info.PurchaseValue1 = values[1];
        info.PurchaseValue2 = values[2];
        info.PurchaseValue3 = values[3];
        info.PurchaseValue4 = values[4];
        return info;
    }

    public bool IfLastPurchase()
    {
        return PlayerPrefs.HasKey("LastPurchase");
    }

    public void SaveNewNoviceTipsInfo()
    {
        // The V_NewIfNoviceTips_* setters don't save, so this flush is what writes their values to
        // disk.
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Records the lobby's novice tips as given, which lets the lobby's pop-up chain run.
    /// </summary>
    public void SaveNoviceTipsInfo()
    {
        // Both flags are set before a single Save so they persist together.
        V_NoviceTips = 1;
        V_IfNoviceTipsThird = 1;
        PlayerPrefs.Save();
    }
}
