/*
 * Creates three helper GameObjects, for ads, Firebase and AppsFlyer, in its constructor and keeps
 * their components in the public V_ fields. F_InitData then initializes the shared TimerUtil and
 * schedules Init on the Firebase and AppsFlyer helpers. The ads helper is created but not
 * initialized here. The reset and data-check overrides do nothing.
 */
using UnityEngine;

public class SDKCtrl : DataBase
{
    GameObject GoogleAdmobHelperObj;
    GameObject FireBaseHelperObj;
    GameObject AppsFlyerHelperObj;
    public GoogleAdmobHelper V_GoogleAdmobHelper;
    public FireBaseHelper V_FireBaseHelper;
	public AppsFlyerHelper V_AppsFlyerHelper;

    public SDKCtrl()
    {
        if (GoogleAdmobHelperObj == null)
        {
            // GetComponent right after AddComponent returns the component just added, giving
            // callers a direct reference.
            GoogleAdmobHelperObj = new GameObject();
            GoogleAdmobHelperObj.name = "GoogleAdmobHelper";
            GoogleAdmobHelperObj.AddComponent<GoogleAdmobHelper>();
            V_GoogleAdmobHelper = GoogleAdmobHelperObj.GetComponent<GoogleAdmobHelper>();
        }

        if (FireBaseHelperObj == null)
        {
            FireBaseHelperObj = new GameObject();
            FireBaseHelperObj.name = "FireBaseHelper";
            FireBaseHelperObj.AddComponent<FireBaseHelper>();
            V_FireBaseHelper = FireBaseHelperObj.GetComponent<FireBaseHelper>();
        }

        if (AppsFlyerHelperObj == null)
        {
            AppsFlyerHelperObj = new GameObject();
            // This name is the callback receiver that AppsFlyerHelper.Init passes to the SDK.
            AppsFlyerHelperObj.name = "AppsFlyerHelper";
            AppsFlyerHelperObj.AddComponent<AppsFlyerHelper>();
            V_AppsFlyerHelper = AppsFlyerHelperObj.GetComponent<AppsFlyerHelper>();
        }
    }

    public override void F_InitData()
    {
        int time = 0;
        // TimerUtil is initialized before any timer is started.
        Singleton<TimerUtil>.Instance.Init();
        // Post-increment passes 0 here and 1 on the next line, leaving time at 2, so Firebase gets
        // the first value and AppsFlyer the second.
        Singleton<TimerUtil>.Instance.StartTimer(time++, () => { V_FireBaseHelper.Init(); });
        Singleton<TimerUtil>.Instance.StartTimer(time++, () => { V_AppsFlyerHelper.Init(); });

    }
    public override void F_ReSetData()
    {
    }
    protected override void CheckAllDataReal()
    {
    }
}
