/*
 * Keeps the machine list parsed from the server's missions reply and answers lookups by name.
 * SlotsInfo_CallBack either rebuilds the list or updates it in place, reading every mission
 * attribute into a MissionInfo and splitting list fields with List and the local Dict.
 * F_GetMissionDownload then copies the names of the machines open at a level into LvDB's list.
 */
using System;
using System.Collections.Generic;
using System.Xml;

/// <summary>
/// The machines (missions) that the lobby lists.
/// </summary>
public class MissionDB : DataBase
{
    public class MissionInfo
    {
        public string[] AdminTest;
        public string name;
        public string Id;
        public long FileSize;
        public string DownUrl;
        public long OnceRewardNum;
        public int OpenRule;
        public string icon;
        public int FreeTime;
        public int FreeAll;
        public long FreeBonusAll;
        public int MiniGame;
        public int isNew;
        public bool IfRespin;
        public bool m_IfNewRespin;
        public List<string> SaveRespinBet = new List<string>();
        public bool IfFreeSel;
        public bool HasMedusaRespin;
        public long LastUseBet;
        public long LastUseBet2;
        public string NewBet = string.Empty;
        public List<int> m_SellectFreeSpinNumOne = new List<int>();
        /// <summary>
        /// Built by Dict from text such as "key:a,b|key:c".
        /// </summary>
        public Dictionary<int, List<int>> IconOut = new Dictionary<int, List<int>>();
        public List<int> IconOutFreeSpin = new List<int>();
        public List<int> IconOutSpin = new List<int>();
        public List<string> SlotsType = new List<string>();
        public List<string> runRowName = new List<string>();
        public Dictionary<int, List<int>> RespinAnim = new Dictionary<int, List<int>>();
        public int OpenLevel;
    }

    public int UnLockMissionNum;
    public string V_NeedMissionType;
    private string m_JackPotInfo;
    private string m_RaceInfo;
    /// <summary>
    /// Ordered by first appearance in the replies; F_GetMissionDownload keeps that order.
    /// </summary>
    private List<MissionInfo> m_MissionList = new List<MissionInfo>();

    public MissionInfo F_GetChapterInfoByName(string name)
    {
        // The first machine with exactly that name, or null.
        return m_MissionList.Find(m => m.name == name);
    }

    public void F_GetJackPotInfo()
    {
    }

    public void F_GetMissionDownload(int level)
    {
        List<string> list = m_ControlMgr.m_DBMgr.m_LvDB.V_NextOpenMission;
        // Refills LvDB's list in place, in m_MissionList order, with the machines whose OpenLevel
        // is at most level.
        list.Clear();
        foreach (MissionInfo info in m_MissionList)
        {
            if (info.OpenLevel <= level)
            {
                list.Add(info.name);
            }
        }
    }

    public void JackPot_CallBack2(string xml)
    {
        XmlNode node = Node(xml, "jackpot");
        // Empty string when the reply has no jackpot element.
        m_JackPotInfo = node == null ? string.Empty : node.InnerText;
    }

    public void Race_CallBack(string xml)
    {
        XmlNode node = Node(xml, "racemission");
        m_RaceInfo = node == null ? string.Empty : node.InnerText;
    }

    /// <summary>
    /// A refresh (flag) updates the missions already known in place. Any reply marks the missions
    /// as checked, so later syncs use the refresh form.
    /// </summary>
    public void SlotsInfo_CallBack(string xml, bool flag)
    {
        XmlDocument doc = new XmlDocument();
        doc.LoadXml(xml);
        XmlNode node = doc.SelectSingleNode("root/missions");
        if (!flag)
        {
            // A full reply replaces the list; with flag set the old entries stay and are matched
            // by name below.
            m_MissionList.Clear();
        }
        // A missing missions element gives 0 and an empty type; a present one must carry both
        // attributes.
        UnLockMissionNum = node == null ? 0 : int.Parse(node.Attributes["unlock"].Value);
        V_NeedMissionType = node == null ? string.Empty : node.Attributes["needType"].Value;
        foreach (XmlNode m in doc.SelectNodes("root/missions/mission"))
        {
            // Every attribute read this way must be present: a missing one gives a null attribute
            // and .Value throws, so one incomplete mission stops the whole parse.
            Func<string, string> A = name => m.Attributes[name].Value;
            // Reuses an entry with the same name, so a name repeated in one reply updates one
            // MissionInfo rather than adding two.
            MissionInfo info = F_GetChapterInfoByName(A("name"));
            if (info == null)
            {
                info = new MissionInfo();
                m_MissionList.Add(info);
            }
            info.Id = A("Id");
            info.name = A("name");
            info.OpenLevel = int.Parse(A("level"));
            info.FileSize = long.Parse(A("FileSize"));
            info.DownUrl = A("DownUrl");
            info.OnceRewardNum = long.Parse(A("OnceRewardNum"));
            info.OpenRule = int.Parse(A("OpenRule"));
            info.icon = A("icon");
            info.FreeTime = int.Parse(A("FreeTime"));
            info.FreeAll = int.Parse(A("FreeAll"));
            info.FreeBonusAll = long.Parse(A("FreeBonusAll"));
            info.MiniGame = int.Parse(A("MiniGame"));
            info.isNew = int.Parse(A("isNew"));
            info.IfRespin = A("IfRespin") == "1";
            info.m_IfNewRespin = A("m_IfNewRespin") == "1";
            info.SaveRespinBet = List(A("SaveRespinBet"));
            info.IfFreeSel = A("IfFreeSel") == "1";
            info.HasMedusaRespin = A("HasMedusaRespin") == "1";
            info.LastUseBet = long.Parse(A("LastUseBet"));
            info.LastUseBet2 = long.Parse(A("LastUseBet2"));
            info.NewBet = A("NewBet");
            info.m_SellectFreeSpinNumOne = List(A("m_SellectFreeSpinNumOne")).ConvertAll(int.Parse);
            info.IconOut = Dict(A("IconOut"));
            info.IconOutFreeSpin = List(A("IconOutFreeSpin")).ConvertAll(int.Parse);
            info.IconOutSpin = List(A("IconOutSpin")).ConvertAll(int.Parse);
            info.SlotsType = List(A("SlotsType"));
            info.runRowName = List(A("runRowName"));
            info.RespinAnim = Dict(A("RespinAnim"));
            // Empty AdminTest gives null; otherwise the parts between '|' signs.
            info.AdminTest = A("AdminTest") == string.Empty ? null : A("AdminTest").Split('|');
        }
        // Set after any reply that parses, even one listing no missions.
        m_ControlMgr.m_PhoneHelper.HasCheckMission = true;
        m_ControlMgr.m_PhoneHelper.HasMissionInfo = true;
    }

    private static Dictionary<int, List<int>> Dict(string text)
    {
        Dictionary<int, List<int>> dict = new Dictionary<int, List<int>>();
        // Example: "3:1,2|5:4" gives {3: [1, 2], 5: [4]}. Empty text or empty entries add nothing;
        // a repeated key keeps its last list.
        foreach (string entry in text.Split('|'))
        {
            if (entry != string.Empty)
            {
                string[] parts = entry.Split(':');
                // An entry with no ':' has no parts[1] and throws.
                dict[int.Parse(parts[0])] = List(parts[1]).ConvertAll(int.Parse);
            }
        }
        return dict;
    }
}
