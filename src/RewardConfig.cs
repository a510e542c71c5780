/*
 * Builds a flat list of centred screen offsets from the slots data's per-reel icon counts and
 * spacings; F_GetPosByIconIndex reads it by cell index once F_InitIconPos has run.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Where each icon of the board sits on screen.
/// </summary>
public class RewardConfig : DataBase
{
    private List<Vector3> m_IconPos = new List<Vector3>();

    //按转轮大小算出每个图标的位置, 转轮居中, 每列从下往上
    public void F_InitIconPos(int slotType)
    {
        SlotsMachineDB slotsDB = m_ControlMgr.m_DBMgr.m_slotsDB;
        m_IconPos.Clear();
        for (int i = 0; i < slotsDB.V_IconEachRow.Count; i++)
        {
            // With 5 reels and V_RowPexL 200, reel 0 sits at 200 * (0 - 2) = -400.
            float x = slotsDB.V_RowPexL * (i - (slotsDB.V_IconEachRow.Count - 1) / 2f);
            for (int j = 0; j < slotsDB.V_IconEachRow[i]; j++)
            {
                m_IconPos.Add(new Vector3(x, slotsDB.V_RowPexW * (j - (slotsDB.V_IconEachRow[i] - 1) / 2f), 0));
            }
        }
    }

    public Vector3 F_GetPosByIconIndex(int index)
    {
        return m_IconPos[index];
    }
}
