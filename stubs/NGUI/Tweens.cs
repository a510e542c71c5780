// Stand-in for NGUI (the Unity UI widget library; global namespace): its tweens. UITweener runs in
// the frame loop's Update: after `delay` seconds its factor goes from 0 to 1 over `duration`
// (or back, after Play(false)); a Once tween stops at the end and disables itself, as NGUI does;
// Loop restarts, PingPong turns back. Enabling a tween (enabled = true, or activating its
// object) plays it on from where it stands. TweenPosition moves transform.localPosition from
// `from` to `to`, TweenScale sets localScale, TweenAlpha sets the alpha of the UIWidget on the
// same object.
using System;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
    public enum Style
    {
        Once,
        Loop,
        PingPong
    }

    public Style style = Style.Once;
    public float duration = 1f;
    public float delay = 0f;

    [NonSerialized] internal float m_Factor;
    [NonSerialized] internal float m_Direction = 1f;
    [NonSerialized] internal bool m_Begun;
    [NonSerialized] internal double m_BeginTime;

    /// <summary>Plays toward `to` (forward) or back toward `from`, from where it stands.</summary>
    public void Play(bool forward)
    {
        m_Direction = forward ? 1f : -1f;
        enabled = true;
    }

    private void Update()
    {
        if (!m_Begun)
        {
            m_Begun = true;
            m_BeginTime = Time.time + delay;
        }
        if (Time.time < m_BeginTime)
        {
            return;
        }
        float step = duration > 0f ? Time.deltaTime / duration : 1000f;
        m_Factor += m_Direction * step;
        if (style == Style.Loop && m_Factor > 1f)
        {
            m_Factor -= (float)Math.Floor(m_Factor);
        }
        else if (style == Style.PingPong)
        {
            if (m_Factor > 1f)
            {
                m_Factor = 1f - (m_Factor - (float)Math.Floor(m_Factor));
                m_Direction = -m_Direction;
            }
            else if (m_Factor < 0f)
            {
                m_Factor = -m_Factor;
                m_Factor -= (float)Math.Floor(m_Factor);
                m_Direction = -m_Direction;
            }
        }
        if (style == Style.Once && (m_Direction > 0f ? m_Factor >= 1f : m_Factor <= 0f))
        {
            m_Factor = Math.Clamp(m_Factor, 0f, 1f);
            Sample(m_Factor);
            enabled = false;
            return;
        }
        Sample(m_Factor);
    }

    /// <summary>Puts the tweened value at factor (0 = from, 1 = to).</summary>
    protected abstract void Sample(float factor);
}

public class TweenPosition : UITweener
{
    public Vector3 from;
    public Vector3 to;

    protected override void Sample(float factor)
    {
        transform.localPosition = Vector3.LerpUnclamped(from, to, factor);
    }
}

public class TweenScale : UITweener
{
    public Vector3 from = Vector3.one;
    public Vector3 to = Vector3.one;

    protected override void Sample(float factor)
    {
        transform.localScale = Vector3.LerpUnclamped(from, to, factor);
    }
}

public class TweenAlpha : UITweener
{
    public float from = 1f;
    public float to = 1f;

    protected override void Sample(float factor)
    {
        UIWidget widget = GetComponent<UIWidget>();
        if (widget != null)
        {
            widget.alpha = from + (to - from) * factor;
        }
    }
}
