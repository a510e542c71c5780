using UnityEngine;

/// <summary>
/// An icon that clones itself onto the next reel.
/// </summary>
public class Slots_Clone : MonoBehaviour
{
    public void F_Init(float offset, string icon, int targetRow)
    {
    }
}
