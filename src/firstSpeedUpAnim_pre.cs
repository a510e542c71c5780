using UnityEngine;

/// <summary>
/// The first speed-up effect of a spin: a flash over one icon.
/// </summary>
public class firstSpeedUpAnim_pre : ViewBase
{
    public void F_Init(int type)
    {
        gameObject.SetActive(false);
    }

    public void StartAnim(int pos)
    {
        Vector3 iconPos = m_ControlMgr.m_DBMgr.m_RewardConfig.F_GetPosByIconIndex(pos);
        transform.localPosition = new Vector3(iconPos.x, iconPos.y, transform.localPosition.z);
        gameObject.SetActive(true);
        Invoke("EndAnim", 1f);
    }

    void EndAnim()
    {
        Destroy(gameObject);
    }
}
