/*
 * Drives the loading bar shown after login: the bar starts at 60%, climbs to 75% and waits there
 * for an optional tutorial resource pack, then fills to 100% while a Facebook or guest login is
 * sent, and finally loads the main scene. Start seeds the state and starts the download, whose
 * callback sets m_IfLoadEnd. Update moves through the phases, using the m_IfStart* flags as a
 * small state machine. A first-time tutorial player is held at 75% by a Facebook-login alert,
 * which calls CloseFacebookLogin to resume. Facebook profile info is requested once, recorded in
 * PlayerPrefs.
 */
using UnityEngine;
using System.Collections.Generic;
using Facebook.Unity;

public class UserLoadingMgr : ViewBase, EventHandler
{
	public string PackNameRes = string.Empty;
	public GameObject ViewObj;
	public GameObject LoadingAnim;
	public UISlider prog_Load;
	public UILabel LoadingNum;
	public GameObject HelpObj;
	/// <summary>
	/// m_complateNum counts nickname/friend replies, and m_NewInfoOk is a one-shot flag that Update
	/// consumes.
	/// </summary>
	int m_complateNum = 0;
	bool m_NewInfoOk = false;
	bool m_IsFBLogin = false;

	/// <summary>
	/// Persisted in PlayerPrefs so it survives restarts; only the exact string "true" counts as
	/// set, and Save() writes it out at once.
	/// </summary>
	public string hasGetFBInfo
	{
		set{
			PlayerPrefs.SetString("hasGetFBInfo",value);
			PlayerPrefs.Save();
		}
		get{
			return PlayerPrefs.GetString("hasGetFBInfo");
		}
	}

	List<string> m_DescList = new List<string>();
	/// <summary>
	/// m_IfStartMiddle runs the 60–75% climb and m_IfStartPrecent the 75–100% fill; m_StartNext
	/// speeds up the climb and m_CheckFacebookLogin makes the login decision run once.
	/// </summary>
	bool m_IfStartPrecent = false;
	bool m_IfStartMiddle = false;
	bool m_StartNext = false;
	bool m_IfChangeScence = false;
	bool m_CheckFacebookLogin = false;
	/// <summary>
	/// m_IfLoadEnd means the tutorial pack finished or was not needed, and it gates leaving the 75%
	/// hold; m_IfLoadEnd2 means a login was sent or the alert closed, and it gates the scene change
	/// at 100%.
	/// </summary>
	bool m_IfLoadEnd = false;
	bool m_IfLoadEnd2 = false;


	// Use this for initialization
	void Start () 
	{	
		safeUseDB();
		// Starting at 0.6 makes the label read 60; "n0" formats with no decimals.
		prog_Load.sliderValue = 0.6f;
		LoadingNum.text = (prog_Load.sliderValue*100).ToString("n0");  //显示加载进度

		// Must run before the first Update, since it turns on m_IfStartMiddle, which is what
		// starts the bar moving.
		CheckLoginStateLoading();  //存储登录加载的tracking埋点

		string[] desctemp = m_ControlMgr.m_PhoneHelper.m_Desc.Split('|');
		for(int i =0;i<desctemp.Length;i++)
		{
			m_DescList.Add(desctemp[i]);
		}

		//新手进度记录
		if(m_ControlMgr.m_DBMgr.m_SettingDB.V_NewNoviceTips==0
		   &&m_ControlMgr.m_DBMgr.m_SettingDB.V_NewIfNoviceTips_000==0)
		{
			// Only first-time tutorial players download the pack; everyone else is marked loaded
			// at once so the bar is not held at 75%.
			PackNameRes = m_ControlMgr.m_DBMgr.F_GetStrById(50014);
			m_ControlMgr.m_ResHelper.F_StartDownLoadResPack("ms2/" + PackNameRes + ".ab", "ms2/" + PackNameRes + ".ab", PackNameRes, LoadResFinsh_CallBack);
		}
		else m_IfLoadEnd = true;
	}

	void Update()
	{
		//自动读条
		if(m_IfStartMiddle)
		{
			if(prog_Load.sliderValue < 0.75f)
			{
				// The slow rate is 0.1 per second and the fast rate about 0.33 per second. The
				// branch near the end of Update sets m_StartNext on the first frame, so the climb
				// from 0.6 to 0.75 takes roughly 0.45 s.
				if(!m_StartNext)prog_Load.sliderValue +=Time.deltaTime/10;   //numbers~~ 读条时间
				else prog_Load.sliderValue +=Time.deltaTime/3; //numbers~~ 读条时间
			}
			else
			{
				prog_Load.sliderValue = 0.75f;
				// The bar waits at 75% until the pack callback has set m_IfLoadEnd, then hands
				// over to the fill phase.
				if(m_StartNext && m_IfLoadEnd)
				{
					m_IfStartMiddle = false;
					m_StartNext = false;
					m_IfStartPrecent = true;
				}
			}
			LoadingNum.text = (prog_Load.sliderValue*100).ToString("n0");
		}

		//根据网络
		if(m_IfStartPrecent)
		{
			if(!m_CheckFacebookLogin)
			{
				// Facebook accounts, tutorial players and V_TestInfo "0" (set to "1" here) take
				// this path. m_CheckFacebookLogin is set in each branch that acts, so the decision
				// is made only once.
				if(m_ControlMgr.m_DBMgr.m_SettingDB.V_FBState==EM_AccoutStyle.FaceBook
				   ||m_ControlMgr.m_DBMgr.m_SettingDB.V_NoviceTips==0
				   ||m_ControlMgr.m_DBMgr.m_SettingDB.V_TestInfo=="0"
				   ||m_ControlMgr.m_DBMgr.m_SettingDB.V_NewNoviceTips==0)
				{
					m_CheckFacebookLogin = true;
					m_ControlMgr.m_DBMgr.m_SettingDB.V_TestInfo = "1";

					//新手进度记录
					if(m_ControlMgr.m_DBMgr.m_SettingDB.V_NewNoviceTips==0 
					   &&m_ControlMgr.m_DBMgr.m_SettingDB.V_NewIfNoviceTips_000==0)
					{
						m_ControlMgr.m_DBMgr.m_SettingDB.V_NewIfNoviceTips_000 = 1;
						m_ControlMgr.m_DBMgr.m_SettingDB.SaveNewNoviceTipsInfo();

						Debug.Log("V_LevelCloseFacebookLogin");
						m_IfStartPrecent = false;
						m_ControlMgr.m_ResHelper.F_CleanAllLoadResPack();
						m_ControlMgr.m_AlertMgr.F_ShowAlert(EM_AlertStyle.FacebookLogin,string.Empty,gameObject,"CloseFacebookLogin");
						HelpObj.SetActive(false);
					}
					else
					{
						// Reuses the live Facebook session token if there is one, otherwise logs
						// in as guest; m_IfLoadEnd2 then allows the scene change once the bar is
						// full.
						if(FB.IsLoggedIn)m_ControlMgr.m_PhoneHelper.CallFacebookLogin(m_ControlMgr.m_DBMgr.m_SettingDB.V_UsedUserId,
						                                                               m_ControlMgr.m_DBMgr.m_SettingDB.V_UsedFBId,
						                                                               AccessToken.CurrentAccessToken.TokenString);
						else m_ControlMgr.m_PhoneHelper.CallGuestLogin(m_ControlMgr.m_DBMgr.m_SettingDB.V_UsedUserId);
						m_IfLoadEnd2 = true;
					}
				}
				else if(prog_Load.sliderValue >= 0.75f)
				{
					m_ControlMgr.m_PhoneHelper.CallGuestLogin(m_ControlMgr.m_DBMgr.m_SettingDB.V_UsedUserId);
					m_CheckFacebookLogin = true;
					m_IfStartPrecent = false;
					m_ControlMgr.m_ResHelper.F_CleanAllLoadResPack();
					m_ControlMgr.m_AlertMgr.F_ShowAlert(EM_AlertStyle.FacebookLogin,string.Empty,gameObject,"CloseFacebookLogin");

					prog_Load.gameObject.SetActive(false);
					HelpObj.SetActive(false);
				}
			}
			// At about a third per second, the bar goes from 0.75 to 1 in roughly 0.75 s; the
			// clamp keeps the label at or below 100.
			prog_Load.sliderValue +=Time.deltaTime/3; //numbers~~ 读条时间
			if(prog_Load.sliderValue >= 1)prog_Load.sliderValue = 1;
			LoadingNum.text = (prog_Load.sliderValue*100).ToString("n0");
		}
		//无网络时，或服务器未返回前，跳等
		else if(!m_CheckFacebookLogin)
		{
			// Until the fill phase begins, this switches the climb to its fast rate and hides the
			// spinner.
			m_StartNext = true;
			LoadingAnim.SetActive(false);
		}

		//读条完毕，说明服务端返回数据成功，进入主场景
		if(!m_IfChangeScence && prog_Load.sliderValue>=1f && m_IfLoadEnd2)
		{
			m_IfLoadEnd2 = false;

			m_IfChangeScence = true;
			m_ControlMgr.m_ResHelper.F_CleanAllLoadResPack();
			m_ControlMgr.m_DBMgr.F_ChangeScence("Scence");  //改变场景编译顺序会报错

			// The request is recorded in PlayerPrefs, so it happens once per install rather than
			// once per launch.
			if(m_ControlMgr.m_DBMgr.m_SettingDB.V_FBState==EM_AccoutStyle.FaceBook 
			   && hasGetFBInfo != "true")
			{
				m_ControlMgr.m_PhoneHelper.GetFBInfo();
				hasGetFBInfo = "true";
			}
		}

		// Consumes each nickname/friend reply; the climb restarts only when m_IsFBLogin is set and
		// at least one reply has arrived.
		if(m_NewInfoOk)
		{
			m_NewInfoOk = false;
			if(m_IsFBLogin && m_complateNum>=1)
			{
				m_IsFBLogin = false;
				m_IfStartMiddle = true;
			}
		}
	}

	/// <summary>
	/// Callback for the tutorial pack download: it records tutorial step 4 once, then releases the
	/// 75% hold.
	/// </summary>
	public void LoadResFinsh_CallBack(string xml)
	{
		//新手进度记录
		if(m_ControlMgr.m_DBMgr.m_SettingDB.V_NewNoviceTips==0
		   &&m_ControlMgr.m_DBMgr.m_SettingDB.V_NewIfNoviceTips_4==0)
		{
			m_ControlMgr.m_DBMgr.m_SettingDB.V_NewIfNoviceTips_4 = 1;
			m_ControlMgr.m_PhoneHelper.GetEventTrack("4_LoadMission",
													 "TutorialStepNew",
			                                   		 "TutorialNew",1);
		}
		m_IfLoadEnd = true;
	}

	/// <summary>
	/// Called by name, since the F_ShowAlert calls pass this gameObject and "CloseFacebookLogin".
	/// It resumes the fill with m_IfLoadEnd2 set; m_CheckFacebookLogin is already true, so the
	/// login decision is not repeated.
	/// </summary>
	void CloseFacebookLogin()
	{
		prog_Load.gameObject.SetActive(true);
		m_IfStartPrecent = true;
		m_IfLoadEnd2 = true;

		HelpObj.SetActive(true);
	}

	public void HandleEventMsg(EM_GAMEEVENT EventId, string Parameter1, string Parameter2)
	{
		
	}

	/// <summary>
	/// Sends the before-login tracking events, each guarded by a persisted flag that is cleared so
	/// it fires only once.
	/// </summary>
	void CheckLoginStateLoading()
	{
		m_IfStartMiddle = true;

		if(m_ControlMgr.m_DBMgr.m_SettingDB.V_TestInfo=="0"
		   &&m_ControlMgr.m_DBMgr.m_SettingDB.V_TestSttep1D)
		{
			m_ControlMgr.m_DBMgr.m_SettingDB.V_TestSttep1D = false;
			m_ControlMgr.m_PhoneHelper.GetEventTrack("0_BeforeLogin_N_D",
                                                     "TutorialStep",
			                                   		 "Tutorial",1);
		}

		//新手进度记录
		if(m_ControlMgr.m_DBMgr.m_SettingDB.V_NewNoviceTips==0
		   &&m_ControlMgr.m_DBMgr.m_SettingDB.V_NewIfNoviceTips_1==0)
		{

			m_ControlMgr.m_DBMgr.m_SettingDB.V_NewIfNoviceTips_1 = 1;
			m_ControlMgr.m_PhoneHelper.GetEventTrack("1_BeforeLogin",
													 "TutorialStepNew",
			                                   		 "TutorialNew",1);
		}

	}

	void GetFBUserInfo()
	{
		Debug.Log("玩家fbID为："+AccessToken.CurrentAccessToken.UserId
		          +"开始请求玩家昵称好友");

		m_ControlMgr.m_FbHelper.FB_GetUserNickNameAndFriend(NickNameAndFriend_CallBack);
	}

	/// <summary>
	/// Counts replies for the check at the end of Update; the JSON body is not read.
	/// </summary>
	void NickNameAndFriend_CallBack(string json)
	{
		m_NewInfoOk = true;
		m_complateNum ++;
	}
}
