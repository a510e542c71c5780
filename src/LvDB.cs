/*
 * Holds the player's state from server replies: each callback parses one element of a reply's root
 * into fields, with a default for any missing attribute. Coins change through F_ChangePlayerPoint
 * or a fresh user reply. Bets come from a fixed ladder opened by level; the change, find and max
 * methods pick a rung, store it for the machine in play through F_SetPlayUseBet and return it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml;

/// <summary>
/// The player: level, coins, bets and the lobby's player data.
/// </summary>
public class LvDB : DataBase
{
    public class PigInfo
    {
        public string PigRate;
    }

    public bool HasFirstNoOffersYesAD;
    public string InfoAvatar;
    public string InformationFBID;
    public int QuestInfo_Bonus_Battle;
    public int QuestInfo_Bonus_FreeSpinWin;
    public int QuestInfo_Bonus_MathUpWin;
    public int QuestInfo_LeftTime_CashBack;
    public int QuestInfo_LeftTime_VIP;
    public string QuestInfo_Resource_Battle;
    public string QuestInfo_Resource_FreeSpinWin;
    public string QuestInfo_Resource_MathUpWin;
    public string QuestInfo_Status_Battle;
    public string QuestInfo_Status_FreeSpinWin;
    public string QuestInfo_Status_MathUpWin;
    public int QuestInfo_Target_1;
    public int QuestInfo_Target_2;
    public long QuestInfo_Target_MegaWin;
    public bool V_ActivityOne;
    public List<int> V_BuyFundCollect = new List<int>();
    public int V_BuyFundCollectMax;
    public List<string> V_DailyTurntable = new List<string>();
    public string V_FBAccount;
    public long V_GetNowPoint;
    public bool V_IFAd;
    public bool V_IfCanCollectCard;
    public bool V_IfFirstPayScence;
    public bool V_IsFBFirstLogin;
    public bool V_IsFbLogin;
    public int V_Level;
    public List<string> V_NextOpenMission = new List<string>();
    public PigInfo V_PigInfo = new PigInfo();
    public string V_UserId;
    public bool V_isNew;
    /// <summary>
    /// On/off flags by index, from the user reply's comma list, read by F_CtrlsInfo.
    /// </summary>
    private List<string> m_Ctrls = new List<string>();
    private string m_ExitInfo;
    private string m_Badge;
    private string m_RactType;

    /// <summary>
    /// Asked for at start too, so that the lobby's Start knows a new player (the welcome).
    /// </summary>
    public override void F_GetGameDataFromServer()
    {
        Hashtable par = new Hashtable();
        par.Add("box", "1");
        m_ControlMgr.m_WebHelper.F_PostInfoGetResult("getSlotDynamicInfo", par, Information_CallBack, false);
    }

    public void DayBonus_CallBack(string xml)
    {
        // A missing daybonus element or turntable attribute gives an empty list; empty items
        // between commas are dropped.
        V_DailyTurntable = List(Attr(Node(xml, "daybonus"), "turntable", string.Empty));
    }

    public void ExitInfo_CallBack(string xml)
    {
        m_ExitInfo = Text(xml, "exit");
    }

    public void GetBadge_CallBack(string xml)
    {
        m_Badge = Text(xml, "badge");
    }

    public void GetRactType_CallBack(string xml)
    {
        m_RactType = Text(xml, "racetype");
    }

    /// <summary>
    /// Avatar "-1" (none given) leaves the shown icon; Facebook id "0" means none.
    /// </summary>
    public void Information_CallBack(string xml)
    {
        XmlNode node = Node(xml, "user");
        // Defaults apply when the user element or an attribute is missing; a present but
        // non-numeric value makes int.Parse or long.Parse throw.
        V_Level = int.Parse(Attr(node, "level", "0"));
        V_GetNowPoint = long.Parse(Attr(node, "coins", "0"));
        V_isNew = Attr(node, "isNew", "0") == "1";
        V_IsFBFirstLogin = Attr(node, "fbFirst", "0") == "1";
        InfoAvatar = Attr(node, "avatar", "-1");
        InformationFBID = Attr(node, "fbid", "0");
        V_PigInfo.PigRate = Attr(node, "pig", "0");
        m_Ctrls = List(Attr(node, "ctrls", string.Empty));
        // The theme is stored on PhoneHelper, not here.
        m_ControlMgr.m_PhoneHelper.m_Theme = int.Parse(Attr(node, "theme", "0"));
    }

    public void QuestInfoAll_CallBack(string xml)
    {
        XmlNode node = Node(xml, "quest");
        QuestInfo_Target_1 = int.Parse(Attr(node, "Target_1", "0"));
        QuestInfo_Target_2 = int.Parse(Attr(node, "Target_2", "0"));
        QuestInfo_LeftTime_VIP = int.Parse(Attr(node, "LeftTime_VIP", "0"));
        QuestInfo_LeftTime_CashBack = int.Parse(Attr(node, "LeftTime_CashBack", "0"));
        QuestInfo_Resource_FreeSpinWin = Attr(node, "Resource_FreeSpinWin", string.Empty);
        QuestInfo_Status_FreeSpinWin = Attr(node, "Status_FreeSpinWin", string.Empty);
        QuestInfo_Bonus_FreeSpinWin = int.Parse(Attr(node, "Bonus_FreeSpinWin", "0"));
        QuestInfo_Resource_MathUpWin = Attr(node, "Resource_MathUpWin", string.Empty);
        QuestInfo_Status_MathUpWin = Attr(node, "Status_MathUpWin", string.Empty);
        QuestInfo_Bonus_MathUpWin = int.Parse(Attr(node, "Bonus_MathUpWin", "0"));
        // Unlike the other quest strings, the battle ones default to null.
        QuestInfo_Resource_Battle = Attr(node, "Resource_Battle", null);
        QuestInfo_Status_Battle = Attr(node, "Status_Battle", null);
        QuestInfo_Bonus_Battle = int.Parse(Attr(node, "Bonus_Battle", "0"));
        QuestInfo_Target_MegaWin = long.Parse(Attr(node, "Target_MegaWin", "0"));
    }

    public void UserCollect_CallBack(string xml)
    {
        XmlNode node = Node(xml, "collect");
        V_IfCanCollectCard = Attr(node, "card", "0") == "1";
        // Comma list of ints; an empty or missing attribute gives an empty list, and a non-numeric
        // item throws.
        V_BuyFundCollect = List(Attr(node, "fund", string.Empty)).ConvertAll(int.Parse);
        // Defaults to -1 when the attribute is missing.
        V_BuyFundCollectMax = int.Parse(Attr(node, "fundMax", "-1"));
    }

    public void Video777_CallBack(string xml)
    {
        XmlNode node = Node(xml, "video");
        V_IFAd = Attr(node, "ad", "0") == "1";
        HasFirstNoOffersYesAD = Attr(node, "firstNoOffersAd", "0") == "1";
    }

    /// <summary>
    /// Steps from the machine's bet in use to the next bet above or below it that the level
    /// allows, wrapping around.
    /// </summary>
    public long F_ChangeBet(bool isAdd)
    {
        // The current bet is the machine's selected multiplier; it need not be one of the ladder's
        // values.
        long bet = m_ControlMgr.m_DBMgr.m_slotsDB.m_selMult;
        int max = CanUseMaxIndex();
        // Relies on m_BetList being ascending. Example at level 5 (top rung index 4, bet 20):
        // adding from 10 stops at 20; adding from 20 runs past the top and wraps to 1; subtracting
        // from 1 finds nothing lower and wraps to 20; a bet of 7 goes up to 10 or down to 5.
        int i = isAdd ? 0 : max;
        if (isAdd)
        {
            while (i <= max && m_BetList[i] <= bet)
                i++;
            if (i > max)
                i = 0;
        }
        else
        {
            while (i >= 0 && m_BetList[i] >= bet)
                i--;
            if (i < 0)
                i = max;
        }
        F_SetPlayUseBet(m_BetList[i]);
        return m_BetList[i];
    }

    public void F_ChangePlayerPoint(long point)
    {
        // Negative values subtract, as the spin console does for a spin's cost.
        V_GetNowPoint += point;
    }

    public bool F_CtrlsInfo(int index)
    {
        // An index past the list's end reads as off.
        return index < m_Ctrls.Count && m_Ctrls[index] == "1";
    }

    /// <summary>
    /// The highest bet the level allows that the coins cover at lineNum lines, else the lowest.
    /// </summary>
    public long F_FindCanUseBet(int lineNum)
    {
        int i = CanUseMaxIndex();
        // Example at level 5 with 25 lines and 300 coins: 20 costs 500, too much; 10 costs 250, so
        // 10 is chosen. Index 0 is never tested, so bet 1 is returned even when the coins can't
        // cover it.
        while (i > 0 && m_BetList[i] * lineNum > V_GetNowPoint)
            i--;
        F_SetPlayUseBet(m_BetList[i]);
        return m_BetList[i];
    }

    public long F_GetCanUseMaxBet()
    {
        return m_BetList[CanUseMaxIndex()];
    }

    public long F_SetMaxBet()
    {
        F_SetPlayUseBet(F_GetCanUseMaxBet());
        return F_GetCanUseMaxBet();
    }

    /// <summary>
    /// The bet in use, kept for the machine being played (SettingDB.F_GetMissionUseBet).
    /// </summary>
    public void F_SetPlayUseBet(long bet)
    {
        // Saved in PlayerPrefs under "MissionUseBet" plus the machine's name, as a float.
        UnityEngine.PlayerPrefs.SetFloat("MissionUseBet" + m_ControlMgr.m_DBMgr.m_slotsDB.V_NowMission.name, bet);
    }

    //bets per line, and the level each one opens at
    private static readonly long[] m_BetList = { 1, 2, 5, 10, 20, 50, 100, 200, 500, 1000 };
    /// <summary>
    /// One level per bet in m_BetList: same length, and not decreasing.
    /// </summary>
    private static readonly int[] m_BetLevels = { 0, 0, 0, 2, 4, 6, 10, 15, 20, 30 };

    private int CanUseMaxIndex()
    {
        int i = m_BetLevels.Length - 1;
        // Walks down from the top rung to the first whose level the player has reached; index 0 is
        // returned even for a level below its own. Level 5 gives index 4, a bet of 20; level 30 or
        // more gives 1000.
        while (i > 0 && m_BetLevels[i] > V_Level)
            i--;
        return i;
    }
}
