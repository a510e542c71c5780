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
        public Dictionary<int, List<int>> IconOut = new Dictionary<int, List<int>>();
        public List<int> IconOutFreeSpin = new List<int>();
        public List<int> IconOutSpin = new List<int>();
        public List<string> SlotsType = new List<string>();
        public List<string> runRowName = new List<string>();
        public Dictionary<int, List<int>> RespinAnim = new Dictionary<int, List<int>>();
        /// <summary>
        /// The player level that opens the mission.
        /// </summary>
        public int OpenLevel;
    }

    public int UnLockMissionNum;
    public string V_NeedMissionType;
    private string m_JackPotInfo;
    private string m_RaceInfo;
    private List<MissionInfo> m_MissionList = new List<MissionInfo>();

    public MissionInfo F_GetChapterInfoByName(string name)
    {
        return m_MissionList.Find(m => m.name == name);
    }

    public void F_GetJackPotInfo()
    {
    }

    public void F_GetMissionDownload(int level)
    {
        List<string> list = m_ControlMgr.m_DBMgr.m_LvDB.V_NextOpenMission;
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
        m_JackPotInfo = node == null ? string.Empty : node.InnerText;
    }

    public void Race_CallBack(string xml)
    {
        XmlNode node = Node(xml, "racemission");
        m_RaceInfo = node == null ? string.Empty : node.InnerText;
    }

    /// <summary>
    /// Reads the mission list. A refresh (flag) updates the MissionInfo of each mission already
    /// known instead of starting the list again. Any reply tells the lobby that the missions are
    /// checked (PhoneHelper.HasCheckMission), so later syncs use the refresh form.
    /// </summary>
    public void SlotsInfo_CallBack(string xml, bool flag)
    {
        XmlDocument doc = new XmlDocument();
        doc.LoadXml(xml);
        XmlNode node = doc.SelectSingleNode("root/missions");
        if (!flag)
        {
            m_MissionList.Clear();
        }
        UnLockMissionNum = node == null ? 0 : int.Parse(node.Attributes["unlock"].Value);
        V_NeedMissionType = node == null ? string.Empty : node.Attributes["needType"].Value;
        foreach (XmlNode m in doc.SelectNodes("root/missions/mission"))
        {
            XmlAttributeCollection a = m.Attributes;
            MissionInfo info = F_GetChapterInfoByName(a["name"].Value);
            if (info == null)
            {
                info = new MissionInfo();
                m_MissionList.Add(info);
            }
            info.Id = a["Id"].Value;
            info.name = a["name"].Value;
            info.OpenLevel = int.Parse(a["level"].Value);
            info.FileSize = long.Parse(a["FileSize"].Value);
            info.DownUrl = a["DownUrl"].Value;
            info.OnceRewardNum = long.Parse(a["OnceRewardNum"].Value);
            info.OpenRule = int.Parse(a["OpenRule"].Value);
            info.icon = a["icon"].Value;
            info.FreeTime = int.Parse(a["FreeTime"].Value);
            info.FreeAll = int.Parse(a["FreeAll"].Value);
            info.FreeBonusAll = long.Parse(a["FreeBonusAll"].Value);
            info.MiniGame = int.Parse(a["MiniGame"].Value);
            info.isNew = int.Parse(a["isNew"].Value);
            info.IfRespin = a["IfRespin"].Value == "1";
            info.m_IfNewRespin = a["m_IfNewRespin"].Value == "1";
            info.SaveRespinBet = List(a["SaveRespinBet"].Value);
            info.IfFreeSel = a["IfFreeSel"].Value == "1";
            info.HasMedusaRespin = a["HasMedusaRespin"].Value == "1";
            info.LastUseBet = long.Parse(a["LastUseBet"].Value);
            info.LastUseBet2 = long.Parse(a["LastUseBet2"].Value);
            info.NewBet = a["NewBet"].Value;
            info.m_SellectFreeSpinNumOne = List(a["m_SellectFreeSpinNumOne"].Value).ConvertAll(int.Parse);
            info.IconOut = Dict(a["IconOut"].Value);
            info.IconOutFreeSpin = List(a["IconOutFreeSpin"].Value).ConvertAll(int.Parse);
            info.IconOutSpin = List(a["IconOutSpin"].Value).ConvertAll(int.Parse);
            info.SlotsType = List(a["SlotsType"].Value);
            info.runRowName = List(a["runRowName"].Value);
            info.RespinAnim = Dict(a["RespinAnim"].Value);
            info.AdminTest = a["AdminTest"].Value == string.Empty ? null : a["AdminTest"].Value.Split('|');
        }
        m_ControlMgr.m_PhoneHelper.HasCheckMission = true;
        m_ControlMgr.m_PhoneHelper.HasMissionInfo = true;
    }

    private static XmlNode Node(string xml, string name)
    {
        XmlDocument doc = new XmlDocument();
        doc.LoadXml(xml);
        return doc.SelectSingleNode("root/" + name);
    }

    private static List<string> List(string text)
    {
        return text == string.Empty ? new List<string>() : new List<string>(text.Split(','));
    }

    /// <summary>
    /// "reel:icon,icon|reel:icon" -> reel -> icons.
    /// </summary>
    private static Dictionary<int, List<int>> Dict(string text)
    {
        Dictionary<int, List<int>> dict = new Dictionary<int, List<int>>();
        foreach (string entry in text.Split('|'))
        {
            if (entry != string.Empty)
            {
                string[] parts = entry.Split(':');
                dict[int.Parse(parts[0])] = List(parts[1]).ConvertAll(int.Parse);
            }
        }
        return dict;
    }
}
