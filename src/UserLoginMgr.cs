/*
 * Handles the two login buttons. Facebook reuses an existing session or starts the SDK login,
 * while guest stores the id "0". Both record the account in the settings and level databases and
 * then send ShowGetServerInfo to ViewObj to move on to loading.
 */
using UnityEngine;
using Facebook.Unity;

public class UserLoginMgr : ViewBase {
	public GameObject ViewObj;

	void OnClickFBLogin () 
	{
		if(FB.IsLoggedIn)
		{
			IfIsLoginSucce(string.Empty);
		}
		else CallFBLogin();
	}

	void OnClickGuestLogin()
	{
		m_ControlMgr.m_DBMgr.m_LvDB.V_UserId = "0";
		m_ControlMgr.m_DBMgr.m_SettingDB.F_FBUserLogin(false,"0");
		m_ControlMgr.m_DBMgr.m_LvDB.V_FBAccount = "0";
		m_ControlMgr.m_DBMgr.m_LvDB.V_IsFbLogin = false;
		m_ControlMgr.m_DBMgr.m_SettingDB.V_FBState = EM_AccoutStyle.Guest;
		
		ViewObj.SendMessage("ShowGetServerInfo");
	}

	void CallFBLogin()
	{
		m_ControlMgr.m_FbHelper.FB_CallFBLogin(null);
	}

	void IfIsLoginSucce(string xml)
	{
		m_ControlMgr.m_DBMgr.m_LvDB.V_UserId = "0";
		m_ControlMgr.m_DBMgr.m_SettingDB.F_FBUserLogin(true,AccessToken.CurrentAccessToken.UserId);
		m_ControlMgr.m_DBMgr.m_LvDB.V_FBAccount = AccessToken.CurrentAccessToken.UserId;
		m_ControlMgr.m_DBMgr.m_LvDB.V_IsFbLogin = true;

		ViewObj.SendMessage("ShowGetServerInfo");
	}
}
