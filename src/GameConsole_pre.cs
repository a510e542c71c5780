using UnityEngine;

/// <summary>
/// The machine's spin console: a tap on the spin button spins the reels, a tap
/// during a spin stops them.
/// </summary>
public class GameConsole_pre : ViewBase, EventHandler
{
    public Slots_5_3Pre SlotsObj;

    bool m_IsPress = false;
    bool m_IsSpin = false;

    void Start()
    {
        RegisterEventHandle(EM_GAMEEVENT.SpinEnd, this);
    }

    public void OnClickSpin()
    {
        m_IsPress = true;
    }

    public void OnClickedSpinRelease()
    {
        bool isTap = m_IsPress;
        m_IsPress = false;
        if (!isTap)
        {
            return;
        }
        // A tap during a spin lands the reels still running; it posts no second spin.
        if (m_IsSpin)
        {
            m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.SpinStop, null, null);
            return;
        }
        m_IsSpin = true;
        SlotsMachineDB slotsDB = m_ControlMgr.m_DBMgr.m_slotsDB;
        LvDB lvDB = m_ControlMgr.m_DBMgr.m_LvDB;
        slotsDB.V_LastWin = 0;
        // Free spins cost nothing; otherwise the cost comes off the coins, or the reels stay still.
        slotsDB.V_MoneyNotEnough = slotsDB.V_FreeSpinNum <= 0 && lvDB.V_GetNowPoint < slotsDB.V_PlayCost;
        if (slotsDB.V_FreeSpinNum <= 0 && !slotsDB.V_MoneyNotEnough)
        {
            lvDB.F_ChangePlayerPoint(-slotsDB.V_PlayCost);
        }
        SlotsObj.StartSpin();
        slotsDB.F_SpinServer();
    }

    public void HandleEventMsg(EM_GAMEEVENT EventId, string Parameter1, string Parameter2)
    {
        if (EventId == EM_GAMEEVENT.SpinEnd && m_IsSpin)
        {
            m_IsSpin = false;
            m_ControlMgr.m_DBMgr.m_LvDB.F_ChangePlayerPoint(m_ControlMgr.m_DBMgr.m_slotsDB.V_LastWin);
            // The round's end shows under the last spin's multiplier, which closes first.
            if (m_ControlMgr.m_DBMgr.m_slotsDB.V_FirstEndFreeSpin)
            {
                m_ControlMgr.m_DBMgr.m_slotsDB.V_FirstEndFreeSpin = false;
                m_ControlMgr.m_AlertMgr.F_ShowAlert(EM_AlertStyle.FreeSpinEnd, string.Empty);
            }
            if (m_ControlMgr.m_DBMgr.m_slotsDB.V_FreeBet != 0)
            {
                m_ControlMgr.m_AlertMgr.F_ShowAlert(EM_AlertStyle.FreeBet, string.Empty);
            }
        }
    }
}
