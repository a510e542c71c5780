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

    public long F_ChangeBet(bool isAdd)
    {
        return 0;
    }

    public void F_ChangePlayerPoint(long point)
    {
    }

    public bool F_CtrlsInfo(int index)
    {
        return false;
    }

    public long F_FindCanUseBet(int lineNum)
    {
        return 0;
    }

    public long F_GetCanUseMaxBet()
    {
        return 0;
    }

    public long F_SetMaxBet()
    {
        return 0;
    }

    public void F_SetPlayUseBet(long bet)
    {
    }
}
