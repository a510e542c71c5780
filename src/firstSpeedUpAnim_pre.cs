using UnityEngine;

/// <summary>
/// The first speed-up effect of a spin.
/// </summary>
public class firstSpeedUpAnim_pre : MonoBehaviour
{
    public void F_Init(int type)
    {
    }

    public void StartAnim(int pos)
    {
    }
}
