using UnityEngine;

/// <summary>
/// The speed-up effect over a reel: hidden until its reel speeds up.
/// </summary>
public class SpeedUpAnim_pre : ViewBase
{
    public void F_Init(int rowNum)
    {
        SlotsMachineDB slotsDB = m_ControlMgr.m_DBMgr.m_slotsDB;
        transform.localPosition = new Vector3(slotsDB.V_RowPexL * (rowNum - (slotsDB.V_RowCount - 1) / 2f), 0, 0);
        gameObject.SetActive(false);
    }

    public void F_StartAnim()
    {
        gameObject.SetActive(true);
    }

    public void F_StopAnim()
    {
        gameObject.SetActive(false);
    }
}
