using UnityEngine;

/// <summary>
/// The machine's spin console.
/// </summary>
public class GameConsole_pre : MonoBehaviour
{
    public void OnClickSpin()
    {
    }

    public void OnClickedSpinRelease()
    {
    }
}
