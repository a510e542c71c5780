using UnityEngine;

/// <summary>
/// An animated worm of the multiplier pop-up.
/// </summary>
public class FreeBetAnim_pre : MonoBehaviour
{
    public void Init(int index)
    {
    }
}
