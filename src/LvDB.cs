using System.Collections.Generic;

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
    public PigInfo V_PigInfo;
    public string V_UserId;
    public bool V_isNew;

    public void DayBonus_CallBack(string xml)
    {
    }

    public void ExitInfo_CallBack(string xml)
    {
    }

    public void GetBadge_CallBack(string xml)
    {
    }

    public void GetRactType_CallBack(string xml)
    {
    }

    public void Information_CallBack(string xml)
    {
    }

    public void QuestInfoAll_CallBack(string xml)
    {
    }

    public void UserCollect_CallBack(string xml)
    {
    }

    public void Video777_CallBack(string xml)
    {
    }

    /// <summary>
    /// Steps from the bet in use to the next or previous bet the level allows, wrapping around.
    /// </summary>
    public long F_ChangeBet(bool isAdd)
    {
        int max = CanUseMaxIndex();
        int i = max;
        while (i > 0 && m_BetList[i] > m_PlayUseBet)
            i--;
        if (isAdd)
            i = i >= max ? 0 : i + 1;
        else
            i = i <= 0 ? max : i - 1;
        F_SetPlayUseBet(m_BetList[i]);
        return m_BetList[i];
    }

    public void F_ChangePlayerPoint(long point)
    {
    }

    public bool F_CtrlsInfo(int index)
    {
        return false;
    }

    /// <summary>
    /// The highest bet the level allows that the coins cover at lineNum lines, else the lowest.
    /// </summary>
    public long F_FindCanUseBet(int lineNum)
    {
        int i = CanUseMaxIndex();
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
        return m_PlayUseBet;
    }

    /// <summary>
    /// The bet in use, kept for the machine being played (SettingDB.F_GetMissionUseBet).
    /// </summary>
    public void F_SetPlayUseBet(long bet)
    {
        m_PlayUseBet = bet;
        UnityEngine.PlayerPrefs.SetFloat("MissionUseBet" + m_ControlMgr.m_DBMgr.m_slotsDB.V_NowMission.name, bet);
    }

    //bets per line, and the level each one opens at
    private static readonly long[] m_BetList = { 1, 2, 5, 10, 20, 50, 100, 200, 500, 1000 };
    private static readonly int[] m_BetLevels = { 0, 0, 0, 2, 4, 6, 10, 15, 20, 30 };
    private long m_PlayUseBet;

    private int CanUseMaxIndex()
    {
        int i = m_BetLevels.Length - 1;
        while (i > 0 && m_BetLevels[i] > V_Level)
            i--;
        return i;
    }
}
