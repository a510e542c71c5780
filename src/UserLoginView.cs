/*
 * Root script of the login scene. On start it sends analytics and one-time tutorial tracking,
 * calls F_GcmCleam, resets HasMissionInfo and plays the background music. Update maps Escape to
 * closing an alert or asking to quit, and the Show* methods switch between the init and loading
 * panels.
 */
using UnityEngine;

public class UserLoginView : ViewBase {
	public UserInitMgr InitPanel;
	public UserLoadingMgr LoadingPanel;
	public AudioClip BGSound;
	AudioSource m_BGSound;

	public UserLoginView():base()
	{

	}

	void PlayBGSound()
	{
		// Plays only when V_Effect is non-zero; a previous source still playing is stopped first
		// so two copies never overlap.
		if(m_ControlMgr.m_DBMgr.m_SettingDB.V_Effect!=0)
		{
			if(m_BGSound!=null && m_BGSound.isPlaying)
			{
				m_BGSound.Stop();
			}
			m_BGSound = m_ControlMgr.m_SoundMgr.F_PlayNewAudioClip(BGSound,true);
			m_BGSound.volume = 0.8f;
		}
	}

	// Use this for initialization
	void Start () 
	{
		safeUseDB();
		m_ControlMgr.m_PhoneHelper.GetTimingTrackLoadingStart();

		//adjust-进入支付场景标记（计算从进入游戏该场景开始到玩家购买所花费的时间）
		m_ControlMgr.m_DBMgr.m_LvDB.V_IfFirstPayScence = true;

		//第一次通过HolaAnalysissdk打点
		if(m_ControlMgr.m_PhoneHelper.m_IsCheckFrist)
		{
			// Cleared before logging so T01 is sent only once.
			m_ControlMgr.m_PhoneHelper.m_IsCheckFrist = false;
			m_ControlMgr.m_PhoneHelper.CallNormetiaAnalysislog("T01");
		}

		//新手进度记录
		if(m_ControlMgr.m_DBMgr.m_SettingDB.V_TestInfo=="0"
		   &&m_ControlMgr.m_DBMgr.m_SettingDB.V_TestSttep0)
		{
			m_ControlMgr.m_DBMgr.m_SettingDB.V_TestSttep0 = false;
			m_ControlMgr.m_PhoneHelper.GetEventTrack("0_BeforeLogin",
                                                     "TutorialStep",
			                                   		 "Tutorial",1);
		}
		if(m_ControlMgr.m_DBMgr.m_SettingDB.V_TestInfo=="0"
		   &&m_ControlMgr.m_DBMgr.m_SettingDB.V_TestSttep1)
		{
			m_ControlMgr.m_DBMgr.m_SettingDB.V_TestSttep1 = false;
			m_ControlMgr.m_PhoneHelper.GetEventTrack("0_BeforeLogin_N",
                                                     "TutorialStep",
			                                   		 "Tutorial",1);
		}

		m_ControlMgr.m_PhoneHelper.F_GcmCleam();
		PlayBGSound();

		m_ControlMgr.m_PhoneHelper.HasMissionInfo = false;

	}
	
	// Update is called once per frame
	void Update () 
	{
		if(Input.GetKeyDown(KeyCode.Escape)) 
		{
			//如果出警告框，则关闭警告框
			if(m_ControlMgr.m_AlertMgr.F_IsHasAlert())
			{
				m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.EscCloseAlert,null,null);
			}
			else
			{
				m_ControlMgr.m_AlertMgr.F_ShowAlert(EM_AlertStyle.QuitConfirm,string.Empty);  //退出游戏
				//Tracking log
				m_ControlMgr.m_PhoneHelper.GetTimingTrackQuit();
			}
		}
	}

	void ShowLoginPanel()
	{
		InitPanel.transform.gameObject.SetActive(false);
		LoadingPanel.transform.gameObject.SetActive(false);
	}

	/// <summary>
	/// Target of the ShowGetServerInfo message: showing the loading panel lets UserLoadingMgr begin
	/// its sequence.
	/// </summary>
	void ShowGetServerInfo()
	{
		InitPanel.transform.gameObject.SetActive(false);
		LoadingPanel.transform.gameObject.SetActive(true);
	}

	void OnClickHelp()
	{
		m_ControlMgr.m_AlertMgr.F_ShowAlert(EM_AlertStyle.ContactUs,string.Empty);
	}


}
