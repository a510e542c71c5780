using UnityEngine;

/// <summary>
/// The speed-up effect over a reel.
/// </summary>
public class SpeedUpAnim_pre : MonoBehaviour
{
    public void F_Init(int rowNum)
    {
    }

    public void F_StartAnim()
    {
    }

    public void F_StopAnim()
    {
    }
}
