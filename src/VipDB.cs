/*
 * Posts the "vip" action to the server, stores the level attribute of the reply's vip node in
 * V_VipInfo, and raises VipInfoOk.
 */
using System.Collections;

/// <summary>
/// The player's VIP level.
/// </summary>
public class VipDB : DataBase
{
    public class VipInfo
    {
        public int VipLevel;
    }

    public VipInfo V_VipInfo = new VipInfo();

    public override void F_GetGameDataFromServer()
    {
        m_ControlMgr.m_WebHelper.F_PostInfoGetResult("vip", new Hashtable(), VipInfo_CallBack, false);
    }

    private void VipInfo_CallBack(string xml)
    {
        V_VipInfo.VipLevel = int.Parse(Node(xml, "vip").Attributes["level"].Value);
        m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.VipInfoOk, null);
    }
}
