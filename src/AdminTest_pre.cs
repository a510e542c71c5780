/*
 * Admin test panel driven by the current mission's AdminTest strings, each split on underscores.
 * Start hides the panel when there are no entries. Otherwise it labels and shows one button per
 * entry, up to seven. Each test button stores a field of its entry in AdminTestValue, presses and
 * releases spin on the GameConsole object, then slides the panel away. A separate handler
 * overwrites reel speed settings from a comma-separated input.
 */
using UnityEngine;

public class AdminTest_pre : ViewBase {

    GameConsole_pre GameConsoleObj;
    public GameObject[] buttonObj;
    public UILabel[] textArr;

    public TweenPosition Tp;
    public UIInput SpeedInput;

    // Use this for initialization
    void Start () {
        safeUseDB();
        GameConsoleObj = GameObject.Find("GameConsole").GetComponent<GameConsole_pre>();

        // With no entries the whole panel is deactivated and none of the buttons appear.
        if (m_ControlMgr.m_DBMgr.m_slotsDB.V_NowMission.AdminTest == null)
        {
            gameObject.SetActive(false);
            return;
        }

        int ArrLength = m_ControlMgr.m_DBMgr.m_slotsDB.V_NowMission.AdminTest.Length;

        // Capped at seven, the number of test handlers; textArr and buttonObj need at least that
        // many elements.
        if (m_ControlMgr.m_DBMgr.m_slotsDB.V_NowMission.AdminTest.Length >= 7)
        {
            ArrLength = 7;
        }

        for (int i = 0; i < ArrLength; i++)
        {
            // The second underscore field is the label, e.g. entry "a_b_c" shows "b". An entry
            // without an underscore throws here, outside any catch.
            textArr[i].text = m_ControlMgr.m_DBMgr.m_slotsDB.V_NowMission.AdminTest[i].Split('_')[1];
            buttonObj[i].SetActive(true);
        }
    }

    #region 隱藏

    void OnClickHide()
    {
        // Plays the tween backward to slide the panel out; OnClickShow plays it forward.
        Tp.Play(false);
    }
    #endregion

    #region 顯示admin

    void OnClickShow()
    {
        Tp.Play(true);
    }
    #endregion

    #region 啟動test

    void OnClickTest1()
    {
        try
        {
            // The third underscore field becomes the test value, e.g. "c" for "a_b_c". A missing
            // entry or field is swallowed by the empty catch, and the panel still hides. The other
            // test handlers differ only in the entry index, which is the button number minus one.
            m_ControlMgr.m_PhoneHelper.AdminTestValue = m_ControlMgr.m_DBMgr.m_slotsDB.V_NowMission.AdminTest[0].Split('_')[2];
            GameConsoleObj.OnClickSpin();
            GameConsoleObj.OnClickedSpinRelease();
        }
        catch { }
        OnClickHide();
    }
    void OnClickTest2()
    {
        try
        {
            m_ControlMgr.m_PhoneHelper.AdminTestValue = m_ControlMgr.m_DBMgr.m_slotsDB.V_NowMission.AdminTest[1].Split('_')[2];
            GameConsoleObj.OnClickSpin();
            GameConsoleObj.OnClickedSpinRelease();
        }
        catch { }
        OnClickHide();
    }
    void OnClickTest3()
    {
        try
        {
            m_ControlMgr.m_PhoneHelper.AdminTestValue = m_ControlMgr.m_DBMgr.m_slotsDB.V_NowMission.AdminTest[2].Split('_')[2];
            GameConsoleObj.OnClickSpin();
            GameConsoleObj.OnClickedSpinRelease();
        }
        catch { }
        OnClickHide();
    }
    void OnClickTest4()
    {
        try
        {
            m_ControlMgr.m_PhoneHelper.AdminTestValue = m_ControlMgr.m_DBMgr.m_slotsDB.V_NowMission.AdminTest[3].Split('_')[2];
            GameConsoleObj.OnClickSpin();
            GameConsoleObj.OnClickedSpinRelease();
        }
        catch { }
        OnClickHide();
    }
    void OnClickTest5()
    {
        try
        {
            m_ControlMgr.m_PhoneHelper.AdminTestValue = m_ControlMgr.m_DBMgr.m_slotsDB.V_NowMission.AdminTest[4].Split('_')[2];
            GameConsoleObj.OnClickSpin();
            GameConsoleObj.OnClickedSpinRelease();
        }
        catch { }
        OnClickHide();
    }
    void OnClickTest6()
    {
        try
        {
            m_ControlMgr.m_PhoneHelper.AdminTestValue = m_ControlMgr.m_DBMgr.m_slotsDB.V_NowMission.AdminTest[5].Split('_')[2];
            GameConsoleObj.OnClickSpin();
            GameConsoleObj.OnClickedSpinRelease();
        }
        catch { }
        OnClickHide();
    }
    void OnClickTest7()
    {
        try
        {
            m_ControlMgr.m_PhoneHelper.AdminTestValue = m_ControlMgr.m_DBMgr.m_slotsDB.V_NowMission.AdminTest[6].Split('_')[2];
            GameConsoleObj.OnClickSpin();
            GameConsoleObj.OnClickedSpinRelease();
        }
        catch { }
        OnClickHide();
    }

    void OnClickTestSpeed()
    {
        // Expects four comma-separated numbers, e.g. "30,40,10,0.5" sets RowSpeed 30, RowUpSpeed
        // 40, RowSlowSpeed 10 and RowStopDelayTime 0.5. Bad input throws, and any fields already
        // assigned stay changed.
        m_ControlMgr.m_DBMgr.m_slotsDB.RowSpeed = int.Parse(SpeedInput.text.Split(',')[0]);
        m_ControlMgr.m_DBMgr.m_slotsDB.RowUpSpeed = int.Parse(SpeedInput.text.Split(',')[1]);
        m_ControlMgr.m_DBMgr.m_slotsDB.RowSlowSpeed = int.Parse(SpeedInput.text.Split(',')[2]);
        m_ControlMgr.m_DBMgr.m_slotsDB.RowStopDelayTime = float.Parse(SpeedInput.text.Split(',')[3]);
    }


    #endregion
}
