using UnityEngine;

/// <summary>
/// The gift panel: rewarded-ad gifts.
/// </summary>
public class GiftSystem_pre : MonoBehaviour
{
    public void OnClickAD()
    {
    }
}
