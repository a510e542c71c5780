using UnityEngine;

/// <summary>
/// The start panel: once it has started, the login panel shows.
/// </summary>
public class UserInitMgr : MonoBehaviour
{
    public UserLoginView LoginView;

    void Start()
    {
        LoginView.SendMessage("ShowLoginPanel");
    }
}
