using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays a frame animation on a sprite, one atlas sprite a frame, and reports the end of each pass.
/// </summary>
public class AnimHandle
{
    private UISprite m_Sprite;
    private List<string> m_Frames = new List<string>();
    private float m_FrameTime;
    private float m_Time;
    private int m_Frame;
    private bool m_Loop;
    private bool m_Playing;
    private GameObject m_CallbackObj;
    private string m_CallbackFun;

    /// <summary>
    /// The frames are the sprites of the sprite's atlas whose names start with framePrefix.
    /// </summary>
    public void F_InitAnim(UISprite sprite, string framePrefix, float frameTime)
    {
        m_Sprite = sprite;
        m_FrameTime = frameTime;
        m_Frames = sprite.atlas.GetListOfSprites().FindAll(s => s.StartsWith(framePrefix));
    }

    public void F_StartPlayAnim(bool loop, bool fromFirst, GameObject callbackObj, string callbackFun)
    {
        m_Loop = loop;
        m_CallbackObj = callbackObj;
        m_CallbackFun = callbackFun;
        if (fromFirst)
        {
            m_Frame = 0;
            m_Time = 0;
            m_Sprite.spriteName = m_Frames[0];
        }
        m_Playing = true;
    }

    public void F_Update()
    {
        if (!m_Playing)
        {
            return;
        }
        m_Time += Time.deltaTime;
        if (m_Time < m_FrameTime)
        {
            return;
        }
        m_Time -= m_FrameTime;
        m_Frame++;
        bool passEnd = m_Frame >= m_Frames.Count;
        if (passEnd)
        {
            m_Frame = m_Loop ? 0 : m_Frames.Count - 1;
            m_Playing = m_Loop;
        }
        m_Sprite.spriteName = m_Frames[m_Frame];
        if (passEnd)
        {
            m_CallbackObj.SendMessage(m_CallbackFun);
        }
    }

    public void F_StopPlayAnim()
    {
        m_Playing = false;
    }
}
