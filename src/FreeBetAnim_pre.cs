using UnityEngine;

/// <summary>
/// A worm hole of the multiplier pop-up, on an icon of the board: it plays the icon's frames
/// once, then goes away.
/// </summary>
public class FreeBetAnim_pre : MonoBehaviour
{
    public UISprite AnimSprite;
    public float FrameTime;

    private AnimHandle m_Anim = new AnimHandle();

    public void Init(int index)
    {
        m_Anim.F_InitAnim(AnimSprite, index + "_", FrameTime);
        m_Anim.F_StartPlayAnim(false, true, gameObject, "AnimEnd");
    }

    void Update()
    {
        m_Anim.F_Update();
    }

    void AnimEnd()
    {
        Destroy(gameObject);
    }
}
