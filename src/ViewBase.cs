using UnityEngine;

/// <summary>
/// Base of the game's views: reaches the managers through m_ControlMgr.
/// </summary>
public class ViewBase : MonoBehaviour
{
    protected ControlMgr m_ControlMgr;

    public ViewBase()
    {
        // While ControlMgr is being built, the views it makes take it; otherwise it is made once here.
        if (ControlMgr.V_Instance != null)
        {
            m_ControlMgr = ControlMgr.V_Instance;
        }
        else
        {
            safeUseDB();
        }
    }

    protected void safeUseDB()
    {
        if (m_ControlMgr == null)
        {
            m_ControlMgr = Singleton<ControlMgr>.Instance;
        }
    }

    protected void RegisterEventHandle(EM_GAMEEVENT eventId, EventHandler handler)
    {
        m_ControlMgr.m_EventMgr.F_RegisterEvent(eventId, handler);
    }

    protected void UnregisterObjEvent(EventHandler handler)
    {
        m_ControlMgr.m_EventMgr.F_UnregisterObj(handler);
    }
}
