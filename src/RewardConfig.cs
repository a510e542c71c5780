using UnityEngine;

/// <summary>
/// Where each icon of the board sits on screen.
/// </summary>
public class RewardConfig : DataBase
{
    public void F_InitIconPos(int slotType)
    {
    }

    public Vector3 F_GetPosByIconIndex(int index)
    {
        return Vector3.zero;
    }
}
