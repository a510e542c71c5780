/*
 * Builds one reel strip as a column of UISprites and moves it each frame according to its flags.
 * F_RunOut starts the fall; a strip that falls a full strip height below its end position reports
 * RowLevelOutEnd to recvObj, is destroyed, and restarts the strips under the reel. F_RecvEnd sets
 * the result sprites and places the strip above its end, from where it slides down slowly. It then
 * messages recvObj with RowStartEnd, after an optional delay and unless F_RecvEndDelay held it
 * back, and then with RowInEnd.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A reel strip: a column of icons that runs down through its reel and lands on the reel's result.
/// Icon i shows cell i of the reel (0 at the bottom).
/// </summary>
public class Slots_RowPre : ViewBase
{
    public GameObject recvObj;

    int m_RowNum;
    float m_EndPos;
    bool m_IsRun = false;
    bool m_IsFast = false;
    bool m_IsLand = false;
    bool m_SendIn = false;
    bool m_SendNext = false;
    float m_NextTime = 0f;
    bool m_StopDelay = false;
    int m_EndChangeIcon = 0;
    List<UISprite> m_Icons = new List<UISprite>();

    public void F_InitImg(int rowNum, bool isFirst, int slotType, float pos)
    {
        SlotsMachineDB slotsDB = m_ControlMgr.m_DBMgr.m_slotsDB;
        m_RowNum = rowNum;
        int eachNum = slotsDB.V_IconEachRow[rowNum];
        // Centres the column on the reel: with 3 icons of height 100 this is -100, so cells at
        // local y 0, 100 and 200 end at -100, 0 and 100.
        m_EndPos = -slotsDB.V_RowPexW * ((eachNum - 1) / 2f);
        string[] board = slotsDB.F_GetSlotsRowInfo(rowNum).Split(',');
        for (int i = 0; i < eachNum; i++)
        {
            GameObject iconObj = new GameObject("icon_" + i);
            iconObj.transform.parent = transform;
            iconObj.transform.localPosition = new Vector3(0, i * slotsDB.V_RowPexW, 0);
            UISprite icon = iconObj.AddComponent<UISprite>();
            // Only the first strip shows the current board; later strips are filled with random
            // icons for the run.
            icon.spriteName = isFirst ? board[i] : slotsDB.F_GetRandomSlotsIcon(rowNum, i).ToString();
            m_Icons.Add(icon);
        }
    }

    public void F_RunOut(bool isFast = false)
    {
        m_IsFast = isFast;
        m_IsRun = true;
        // Clears any replacement icon chosen by F_EndChangeIcon for an earlier spin.
        m_EndChangeIcon = 0;
    }

    //停下: scatter提示, 立即停, 延后停, 依次停下一列
    public void F_RecvEnd(bool scatterHint = false, bool stopNow = false, bool stopLate = false, bool stopInTurn = false)
    {
        SlotsMachineDB slotsDB = m_ControlMgr.m_DBMgr.m_slotsDB;
        string[] result = slotsDB.F_GetSlotsRowInfo(m_RowNum).Split(',');
        for (int i = 0; i < m_Icons.Count; i++)
        {
            // A nonzero m_EndChangeIcon puts that icon in every cell instead of the result.
            m_Icons[i].spriteName = m_EndChangeIcon != 0 ? m_EndChangeIcon.ToString() : result[i];
        }
        m_IsRun = false;
        m_IsLand = true;
        float height = slotsDB.V_RowPexW * m_Icons.Count;
        // With stopNow the strip lands at once; otherwise it starts one strip height above its
        // end, or two with stopLate. So 3 icons of 100 start at m_EndPos + 300 or m_EndPos + 600
        // and slide down at RowSlowSpeed.
        transform.localPosition = new Vector3(0, stopNow ? m_EndPos : m_EndPos + (stopLate ? 2 : 1) * height, -1);
        if (scatterHint)
        {
            recvObj.SendMessage("PlayBonusScatterEff");
        }
        // A stop held back by F_RecvEndDelay is carried on by the clone (IconStopChangeClone).
        m_SendNext = !m_StopDelay;
        // The hold covers this one stop only.
        m_StopDelay = false;
        // Seconds to wait before RowStartEnd; with zero it is sent in the first Update after this
        // call.
        m_NextTime = stopInTurn ? slotsDB.RowStopDelayTime : 0f;
    }

    public void F_RecvEndDelay()
    {
        m_StopDelay = true;
    }

    public void F_EndChangeIcon(int iconId)
    {
        m_EndChangeIcon = iconId;
    }

    public void F_RealEndChangeIcon(int iconId)
    {
        foreach (UISprite icon in m_Icons)
        {
            icon.spriteName = iconId.ToString();
        }
    }

    public void F_ChangeSpeedSound(int type)
    {
        recvObj.SendMessage("PlayNewSpeedEff", type);
    }

    public void F_RefrushIcon()
    {
        string[] board = m_ControlMgr.m_DBMgr.m_slotsDB.F_GetSlotsRowInfo(m_RowNum).Split(',');
        for (int i = 0; i < m_Icons.Count; i++)
        {
            m_Icons[i].spriteName = board[i];
        }
    }

    public void F_HideIconByIndexSpec(int index)
    {
        // Alpha zero keeps the icon active, unlike F_HideIconByIndex; F_ShowHideIcon undoes both.
        m_Icons[index].alpha = 0f;
    }

    public void F_HideIconByIndex(int index)
    {
        m_Icons[index].gameObject.SetActive(false);
    }

    public void F_ShowHideIcon()
    {
        foreach (UISprite icon in m_Icons)
        {
            icon.gameObject.SetActive(true);
            icon.alpha = 1f;
        }
    }

    public void F_ChangeIconPicByIndex(int index, int result)
    {
        m_Icons[index].spriteName = result.ToString();
    }

    //道具Wild: 图标变成带倍数的Wild
    public void F_StartPropWildAnim(int index, int result)
    {
        m_Icons[index].spriteName = "11_" + result;
    }

    public void F_ChangeIconPicByIndexAlpha(int index, int result)
    {
        m_Icons[index].spriteName = result.ToString();
        m_Icons[index].alpha = m_ControlMgr.m_DBMgr.m_slotsDB.V_SpecShowTransparent;
    }

    void Update()
    {
        SlotsMachineDB slotsDB = m_ControlMgr.m_DBMgr.m_slotsDB;
        // This is one icon height per second, and the speed settings multiply it.
        float step = slotsDB.V_RowPexW * Time.deltaTime;
        Vector3 pos = transform.localPosition;
        if (m_IsRun)
        {
            pos.y -= (m_IsFast ? slotsDB.RowFreeSpeed : slotsDB.RowSpeed) * step;
            transform.localPosition = pos;
            // The strip counts as gone once it has fallen a whole strip height below its landed
            // position.
            if (pos.y <= m_EndPos - slotsDB.V_RowPexW * m_Icons.Count)
            {
                // Out of view: the reel makes the next strip, which runs on in this one's place.
                Transform reel = transform.parent;
                recvObj.SendMessage("RowLevelOutEnd", m_RowNum);
                Destroy(gameObject);
                // Destroy takes effect only at the end of the frame, so this loop still finds this
                // strip as well.
                foreach (Slots_RowPre row in reel.GetComponentsInChildren<Slots_RowPre>())
                {
                    row.F_RunOut(m_IsFast);
                }
            }
            return;
        }
        if (m_IsLand)
        {
            // Clamped so the strip never passes its end position.
            pos.y = System.Math.Max(m_EndPos, pos.y - slotsDB.RowSlowSpeed * step);
            transform.localPosition = pos;
            m_IsLand = pos.y > m_EndPos;
            // Set in the frame the strip reaches its end.
            m_SendIn = !m_IsLand;
        }
        if (m_SendNext)
        {
            m_NextTime -= Time.deltaTime;
            if (m_NextTime > 0f)
            {
                // Returning here also keeps a pending RowInEnd waiting until the delay has run
                // out.
                return;
            }
            m_SendNext = false;
            recvObj.SendMessage("RowStartEnd");
        }
        // The reel counts as landed only after its stop has passed on to the next reel.
        if (m_SendIn)
        {
            m_SendIn = false;
            recvObj.SendMessage("RowInEnd", m_RowNum);
        }
    }
}
