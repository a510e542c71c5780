/*
 * Slides this icon sprite along x by a given offset over m_MoveTime seconds, then raises
 * IconStopChangeClone with its icon name through the event manager.
 */
using UnityEngine;

/// <summary>
/// An icon that clones itself onto the next reel.
/// </summary>
public class Slots_Clone : ViewBase
{
    float m_MoveTime = 0.5f;
    float m_Speed;
    float m_EndX;
    string m_Icon;

    //图标移向下一列, 到达后通知该列停下并换成这个图标
    public void F_Init(float offset, string icon, int targetRow)
    {
        m_Icon = icon;
        m_EndX = transform.localPosition.x + offset;
        // An offset of 200 gives 400 per second; a negative offset moves left, and its sign
        // chooses which end test in Update applies.
        m_Speed = offset / m_MoveTime;
        GetComponent<UISprite>().spriteName = icon;
    }

    void Update()
    {
        Vector3 pos = transform.localPosition;
        pos.x += m_Speed * Time.deltaTime;
        if ((m_Speed > 0 && pos.x >= m_EndX) || (m_Speed < 0 && pos.x <= m_EndX))
        {
            pos.x = m_EndX;
            // Zero speed fails both end tests, so the event is raised once and x stays at the end
            // in later frames.
            m_Speed = 0;
            m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.IconStopChangeClone, m_Icon);
        }
        transform.localPosition = pos;
    }
}
