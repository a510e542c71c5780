/*
 * Shows the first middle-big-icon sprite from the slots data for m_ShowTime seconds, then hides it
 * and sends the stored message to the stored object.
 */
using UnityEngine;

/// <summary>
/// Shows the machine's reward effects.
/// </summary>
public class SlotsRewardMgr : ViewBase
{
    float m_ShowTime = 1f;
    GameObject m_CallbackObj;
    string m_CallbackFun;

    //中间大图标: 显示一会儿后通知调用者
    public void F_PlayMiddleBigIcon(GameObject callbackObj, string callbackFun)
    {
        // A second call before the first one ends overwrites these fields, so both scheduled ends
        // send the message to the newer caller.
        m_CallbackObj = callbackObj;
        m_CallbackFun = callbackFun;
        UISprite icon = GetComponent<UISprite>();
        icon.spriteName = m_ControlMgr.m_DBMgr.m_slotsDB.V_MiddleBigIconList[0];
        icon.alpha = 1f;
        Invoke("MiddleBigIconEnd", m_ShowTime);
    }

    void MiddleBigIconEnd()
    {
        GetComponent<UISprite>().alpha = 0f;
        m_CallbackObj.SendMessage(m_CallbackFun);
    }
}
