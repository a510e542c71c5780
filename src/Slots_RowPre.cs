using UnityEngine;

/// <summary>
/// A reel strip.
/// </summary>
public class Slots_RowPre : MonoBehaviour
{
    public GameObject recvObj;

    public void F_InitImg(int rowNum, bool isFirst, int slotType, float pos)
    {
    }

    public void F_RunOut(bool flag = false)
    {
    }

    public void F_RecvEnd(bool a = false, bool b = false, bool c = false, bool d = false)
    {
    }

    public void F_RecvEndDelay()
    {
    }

    public void F_EndChangeIcon(int iconId)
    {
    }

    public void F_RealEndChangeIcon(int iconId)
    {
    }

    public void F_ChangeSpeedSound(int type)
    {
    }

    public void F_RefrushIcon()
    {
    }

    public void F_HideIconByIndexSpec(int index)
    {
    }

    public void F_HideIconByIndex(int index)
    {
    }

    public void F_ShowHideIcon()
    {
    }

    public void F_ChangeIconPicByIndex(int index, int result)
    {
    }

    public void F_StartPropWildAnim(int index, int result)
    {
    }

    public void F_ChangeIconPicByIndexAlpha(int index, int result)
    {
    }
}
