using UnityEngine;

/// <summary>
/// The player's settings (kept in PlayerPrefs), tutorial flags, activities, news and purchases.
/// </summary>
public class SettingDB : DataBase
{
    public class ActivityInfo
    {
        public string ActiveImgAdd;
        public string GotoImgAdd;
        public float Rate;
        public float RateFirst;
    }

    public class NewsInfo
    {
        public string NewsTime;
    }

    public class LastPurchaseInfo
    {
        public int PurchaseType;
        public string PurchaseValue1;
        public string PurchaseValue2;
        public string PurchaseValue3;
        public string PurchaseValue4;
    }

    public string FiristBuy_pid;
    public long FirstBuy_remainder;
    public string IsAd;
    public string SpinTurntable2_Active;
    public string SpinTurntable2_Type;
    public string SpinTurntable2_value;
    public int V_ActivityInfoNum;
    public int V_NewInfoNum;
    public string V_NewsTime;
    public string V_NoAlertCoins;
    public int V_ShowActiveIndex;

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

    public EM_AccoutStyle V_FBState
    {
        get { return (EM_AccoutStyle)PlayerPrefs.GetInt("V_FBState", (int)EM_AccoutStyle.Guest); }
        set { PlayerPrefs.SetInt("V_FBState", (int)value); PlayerPrefs.Save(); }
    }

    public void ActivityPurchases_CallBack(string xml)
    {
    }

    public void DailyTasks_CallBack(string xml)
    {
    }

    public void FirstBuy_CallBack(string xml)
    {
    }

    public void Interstitials_CallBack(string xml)
    {
    }

    public void PreferentialInfo_CallBack2(string xml)
    {
    }

    public void DeleteLastPurchase()
    {
    }

    public void F_FBUserLogin(bool isFacebook, string userId)
    {
        V_FBState = isFacebook ? EM_AccoutStyle.FaceBook : EM_AccoutStyle.Guest;
        if (isFacebook)
        {
            V_UsedFBId = userId;
        }
        PlayerPrefs.Save();
    }

    public ActivityInfo F_GetActiveByIndex(int index)
    {
        return null;
    }

    public float F_GetActiveEff(int type)
    {
        return -1f;
    }

    /// <summary>
    /// The bet LvDB.F_SetPlayUseBet last kept for the machine being played, 0 if none.
    /// </summary>
    public float F_GetMissionUseBet()
    {
        return PlayerPrefs.GetFloat("MissionUseBet" + m_ControlMgr.m_DBMgr.m_slotsDB.V_NowMission.name, 0f);
    }

    public NewsInfo F_GetNewByIndex(int index)
    {
        return null;
    }

    public LastPurchaseInfo GetLastPurchase()
    {
        return null;
    }

    public bool IfLastPurchase()
    {
        return false;
    }

    public void SaveNewNoviceTipsInfo()
    {
        PlayerPrefs.Save();
    }

    public void SaveNoviceTipsInfo()
    {
        PlayerPrefs.Save();
    }
}
