using UnityEngine;

/// <summary>
/// Plays ads.
/// </summary>
public class GoogleAdmobHelper : MonoBehaviour
{
}
