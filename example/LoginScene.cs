/*
 * Builds the login scene's UserLoginView root with its BGSound. Under it go an InitPanel child,
 * whose UserInitMgr links back to the view, and a LoadingPanel child that starts inactive. A
 * separate UserLoginMgr root gets ViewObj pointing at the view object, and so does the loading
 * manager.
 */
using UnityEngine;

/// <summary>
/// The "Login" scene: the login view with its start and loading panels, and the login buttons.
/// </summary>
public static class LoginScene
{
    public static void Build()
    {
        GameObject viewObj = new GameObject("UserLoginView");
        UserLoginView view = viewObj.AddComponent<UserLoginView>();
        view.BGSound = AudioClip.Create("BGSound", 44100 * 60, 1, 44100, false);

        GameObject initObj = Scene.Child(viewObj, "InitPanel");
        view.InitPanel = initObj.AddComponent<UserInitMgr>();
        view.InitPanel.LoginView = view;

        GameObject loadingObj = Scene.Child(viewObj, "LoadingPanel");
        // The panel is deactivated before its components are added, so the loading panel is hidden
        // from the start.
        loadingObj.SetActive(false);
        UserLoadingMgr loading = loadingObj.AddComponent<UserLoadingMgr>();
        loading.ViewObj = viewObj;
        loading.prog_Load = Scene.Child(loadingObj, "prog_Load").AddComponent<UISlider>();
        loading.LoadingNum = Scene.Child(loadingObj, "LoadingNum").AddComponent<UILabel>();
        loading.LoadingAnim = Scene.Child(loadingObj, "LoadingAnim");
        loading.HelpObj = Scene.Child(loadingObj, "HelpObj");
        view.LoadingPanel = loading;

        GameObject loginObj = new GameObject("UserLoginMgr");
        loginObj.AddComponent<UserLoginMgr>().ViewObj = viewObj;
    }
}
