using UnityEngine;

/// <summary>
/// Shows the machine's reward effects.
/// </summary>
public class SlotsRewardMgr : MonoBehaviour
{
    public void F_PlayMiddleBigIcon(GameObject callbackObj, string callbackFun)
    {
    }
}
