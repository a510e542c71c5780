using System.Collections.Generic;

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
    }

    public int UnLockMissionNum;
    public string V_NeedMissionType;

    public MissionInfo F_GetChapterInfoByName(string name)
    {
        return null;
    }

    public void F_GetJackPotInfo()
    {
    }

    public void F_GetMissionDownload(int level)
    {
    }

    public void JackPot_CallBack2(string xml)
    {
    }

    public void Race_CallBack(string xml)
    {
    }

    public void SlotsInfo_CallBack(string xml, bool flag)
    {
    }
}
