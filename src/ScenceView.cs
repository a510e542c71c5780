/*
 * Runs the lobby scene. Start resets per-session slot flags, restores the saved avatar and
 * registers for game events. It then picks a themed background, starts the music, settles any
 * pending purchase and asks the server for dynamic info through SyncMissionAndPay.
 * MissionAndPay_CallBack passes the reply to the data stores and turns on a resync that Update
 * fires every 120 seconds. Update also keeps a loading overlay up until the resource queue drains,
 * and starts the popup chain once. CheckNeedShowOtherWin shows at most one popup per call and
 * passes a close method name, such as CloseOtherWin, that calls the chain again.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Facebook.Unity;
using UnityEngine;

public class ScenceView : ViewBase, EventHandler
{
	/// <summary>
	/// Background sprite names. Each themed name falls back to m_BigBg when BackGroundAtlas lacks
	/// that sprite.
	/// </summary>
	private string m_BigBg = "big_bg";
	private string m_BigBgSnow = "big_bg_snow";
	private string m_BigBgNewYear = "big_bg_newyear";
	private string m_BigBgLove = "big_bg_Love";
	public UISprite PigIdel;
	public GameObject PigEff;
	public GameObject[] PigMult;
	public UISprite SVipCard;
	public GameObject SenceAdObj;
	public GameObject SettingEff;
	public GameObject ScencePanelFather;
	public GameObject CheckMisDownLoadBg;
	public GameObject CheckMisInfoBg;
	public UIAtlas[] slotsAtlasArr;
	public GameObject SettingPanel;
	public GameObject ControlPanel;
	public GameObject waitAnim;
	public GameObject SnowDown;
	public UIAtlas BackGroundAtlas;
	public GameObject SnowDownEff;
	public UISprite BackGround;
	public GameObject Center;
	public bool m_ShowSetting;
	public bool m_NeedShowDayBonus;
	private bool m_checkBagFirst;
	private bool m_checkFBInviteFirst;
	private bool m_checkStartGameBagFirst;
	/// <summary>
	/// Each HasClickQuest flag is set just before its quest popup is offered, so each quest popup
	/// appears at most once per instance of this component.
	/// </summary>
	private bool HasClickQuest_2;
	private bool HasClickQuest_1;
	private bool HasClickQuest_VIP;
	private bool HasClickQuest_CashBack;
	private bool HasClickQuest_FreeSpinWin;
	private bool HasClickQuest_MathUpWin;
	private bool HasClickQuest_MegaWin;
	private bool HasClickQuest_Battle;
	public bool CanReUpdate;
	/// <summary>
	/// Seconds counted toward m_ReUpdate. SyncMissionAndPay resets it to 0, and so does Update
	/// whenever CanReUpdate is false.
	/// </summary>
	public float m_PassTime;
	private bool CleanOldRes;
	/// <summary>
	/// Counts toward m_ReUpdate2 after CleanOldRes is set, so old files are deleted 5 seconds after
	/// the cleanup is scheduled.
	/// </summary>
	private float m_PassTime2;
	private bool ifBag;
	/// <summary>
	/// numGoing counts start-game bags handled, whether the claim succeeded or failed. Once it
	/// reaches startGameBagNum, CheckStartGameBag stops offering bags.
	/// </summary>
	private int startGameBagNum;
	private int numGoing;
	public bool m_ifCheckActive;
	private SettingDB.ActivityInfo m_activityTemp;
	private int m_ActivityNum;
	public UILabel ExpLabX2;
	public GameObject FBkuang;
	public UITexture HeadIcon;
	private MissionDB.MissionInfo m_missionInfo;
	private string m_MissionResPackPath;
	private bool CheckOnceCard;
	private bool CheckOnceFund;
	private bool m_StartCheck;
	private bool CheckDailyTurntable;
	private bool CheckMissionOK;
	/// <summary>
	/// Resync interval in seconds. When canAutoLoad is false at the deadline, Update sets
	/// m_PassTime to 30, so the next attempt comes 90 seconds later.
	/// </summary>
	private float m_ReUpdate = 120f;
	private float m_ReUpdate2 = 5f;
	/// <summary>
	/// Starts true so the first full pass of the popup chain runs CheckFirstBuy exactly once.
	/// </summary>
	private bool m_ifCheckFirstBuy = true;
	private string m_BackImg = string.Empty;
	private string m_GoToImg = string.Empty;
	private string m_CloseImg = string.Empty;
	/// <summary>
	/// Starting at 5 against a 15-second period, the first lobby ad request comes 10 seconds after
	/// start while V_IFAd holds, then one every 15 seconds.
	/// </summary>
	private float m_ChangeTimeGo = 5f;
	private float m_ChangeTime = 15f;
	private float m_CheckDownLoadNextLvlTime = 10f;
	private float m_CheckDownLoadNextLvlGo = 10f;
	/// <summary>
	/// Cache path of the downloaded profile picture. Picture_Callback writes it, and ChangeFBIcon
	/// and ChangeIcon() read it.
	/// </summary>
	private string PathFile = "PlayerIcon/FBIcon.png";
	/// <summary>
	/// Counts toward 1-second polls of the download queue while the mission overlay is up.
	/// </summary>
	private float CheckMisInfoBgClickTimeGo;
	private float CheckMisInfoBgClickTime = 1f;
	/// <summary>
	/// True while no 50-second overlay timeout is scheduled, so Update arms CheckMisInfoOver only
	/// once per wait.
	/// </summary>
	private bool CheckMisInfoOverStart = true;
	public AudioClip[] BGSound;
	private AudioSource m_BGSound;
	/// <summary>
	/// 1 when the mission type is "3", otherwise 0, so BGSound needs at least two clips.
	/// </summary>
	private int BGSoundIndex;
	private bool m_IfCheck;

	private void Start()
	{
		safeUseDB();
		// The overlay stays up until Update sees the server reply and an empty download queue, or
		// until CheckMisInfoOver hides it after 50 seconds.
		CheckMisInfoBg.SetActive(true);
		// Clears slot-session and race state left from the last game before the lobby shows
		// anything.
		m_ControlMgr.m_DBMgr.m_slotsDB.M_RandomActivityType = string.Empty;
		m_ControlMgr.m_DBMgr.m_RaceDB.M_RandomActivityType = string.Empty;
		m_ControlMgr.m_DBMgr.m_slotsDB.UockSpin = false;
		m_ControlMgr.m_DBMgr.m_slotsDB.HasCollectIconJackPot = false;
		m_ControlMgr.m_DBMgr.m_slotsDB.HasCollectWild = false;
		m_ControlMgr.m_DBMgr.m_slotsDB.HasTopCollect = false;
		m_ControlMgr.m_DBMgr.m_slotsDB.m_hasOnceJackPotCollect = false;
		m_ControlMgr.m_DBMgr.m_slotsDB.m_hasCollectSprite = false;
		m_ControlMgr.m_PhoneHelper.canAutoLoad = true;
		// "PlayIconNum" holds the last avatar chosen; the default "false" means none is stored.
		// The avatar is restored now, before the server reply arrives.
		if (PlayerPrefs.GetString("PlayIconNum", "false") != "false")
		{
			m_ControlMgr.m_DBMgr.m_LvDB.InfoAvatar = PlayerPrefs.GetString("PlayIconNum");
			SetIcon();
		}
		m_ControlMgr.m_PhoneHelper.HasCheckMission = false;
		SyncMissionAndPay();
		// Detaches the texture from every slot atlas material. The atlases stay assigned but hold
		// no texture until one is set again.
		for (int i = 0; i < slotsAtlasArr.Length; i++)
		{
			slotsAtlasArr[i].spriteMaterial.mainTexture = null;
		}
		if (m_ControlMgr.m_PhoneHelper.m_StartTimeLoading != 0L)
		{
			m_ControlMgr.m_PhoneHelper.GetTimingTrackLoading();
		}
		// Each of these eight events is dispatched to HandleEventMsg.
		RegisterEventHandle(EM_GAMEEVENT.VipInfoOk, this);
		RegisterEventHandle(EM_GAMEEVENT.GetBagOK, this);
		RegisterEventHandle(EM_GAMEEVENT.GetBagNotOK, this);
		RegisterEventHandle(EM_GAMEEVENT.ActiveOk, this);
		RegisterEventHandle(EM_GAMEEVENT.ClearScence, this);
		RegisterEventHandle(EM_GAMEEVENT.ChangeSound, this);
		RegisterEventHandle(EM_GAMEEVENT.ScenceViewRace, this);
		RegisterEventHandle(EM_GAMEEVENT.FacebookBonusEvent, this);
		if (m_ControlMgr.m_DBMgr.m_LvDB.V_isNew)
		{
			m_ControlMgr.m_AlertMgr.F_ShowAlert(EM_AlertStyle.WelcomeBonus, string.Empty, null, string.Empty);
		}
		startGameBagNum = m_ControlMgr.m_DBMgr.m_BagDB.V_StartGameBagNum;
		numGoing = 0;
		ShowSetIsNew();
		ShowVipInfo();
		// Theme 0 is plain, 1 is snow and also turns on the snow effects, 2 is new year and 3 is
		// love. Any other value uses the plain background.
		if (m_ControlMgr.m_PhoneHelper.m_Theme == 0)
		{
			BackGround.spriteName = m_BigBg;
		}
		else if (m_ControlMgr.m_PhoneHelper.m_Theme == 1)
		{
			if (BackGroundAtlas.GetListOfSprites().Contains(m_BigBgSnow))
			{
				BackGround.spriteName = m_BigBgSnow;
			}
			else
			{
				BackGround.spriteName = m_BigBg;
			}
			SnowDown.SetActive(true);
			SnowDownEff.SetActive(true);
		}
		else if (m_ControlMgr.m_PhoneHelper.m_Theme == 2)
		{
			if (BackGroundAtlas.GetListOfSprites().Contains(m_BigBgNewYear))
			{
				BackGround.spriteName = m_BigBgNewYear;
			}
			else
			{
				BackGround.spriteName = m_BigBg;
			}
		}
		else if (m_ControlMgr.m_PhoneHelper.m_Theme == 3)
		{
			if (BackGroundAtlas.GetListOfSprites().Contains(m_BigBgLove))
			{
				BackGround.spriteName = m_BigBgLove;
			}
			else
			{
				BackGround.spriteName = m_BigBg;
			}
		}
		else
		{
			BackGround.spriteName = m_BigBg;
		}
		if (m_ControlMgr.m_DBMgr.m_ShopDB.V_BuyEffect == "1")
		{
		}
		m_ControlMgr.m_WebHelper.V_IfDisconnect = true;
		PlayBGSound();
		// Clearing V_TestSttep3 makes this tutorial event fire once; the last label separates
		// level-1 players from higher levels.
		if (m_ControlMgr.m_DBMgr.m_LvDB.V_Level == 1)
		{
			if (m_ControlMgr.m_DBMgr.m_SettingDB.V_TestInfo == "0" && m_ControlMgr.m_DBMgr.m_SettingDB.V_TestSttep3)
			{
				m_ControlMgr.m_DBMgr.m_SettingDB.V_TestSttep3 = false;
				m_ControlMgr.m_PhoneHelper.GetEventTrack("2_ChooseGame_N", "TutorialStep", "Tutorial", 1L);
			}
		}
		else if (m_ControlMgr.m_DBMgr.m_LvDB.V_Level > 1 && m_ControlMgr.m_DBMgr.m_SettingDB.V_TestInfo == "0" && m_ControlMgr.m_DBMgr.m_SettingDB.V_TestSttep3)
		{
			m_ControlMgr.m_DBMgr.m_SettingDB.V_TestSttep3 = false;
			m_ControlMgr.m_PhoneHelper.GetEventTrack("2_ChooseGame_N", "TutorialStep", "Tutorial_Old", 1L);
		}
		if (m_ControlMgr.m_DBMgr.m_SettingDB.V_NoviceTips == 0)
		{
			m_ControlMgr.m_DBMgr.m_SettingDB.SaveNoviceTipsInfo();
		}
		if (m_ControlMgr.m_DBMgr.m_LvDB.F_CtrlsInfo(4))
		{
		}
		m_ControlMgr.m_DBMgr.m_MissionDB.F_GetMissionDownload(m_ControlMgr.m_DBMgr.m_LvDB.V_Level);
		if (m_ControlMgr.m_DBMgr.m_SettingDB.V_NewNoviceTips == 0 && m_ControlMgr.m_DBMgr.m_SettingDB.V_NewIfNoviceTips_00 == 0)
		{
			m_ControlMgr.m_DBMgr.m_SettingDB.V_NewIfNoviceTips_00 = 1;
		}
		if (m_ControlMgr.m_DBMgr.m_SettingDB.V_NewNoviceTips == 0 && m_ControlMgr.m_DBMgr.m_SettingDB.V_NewIfNoviceTips_7 == 0)
		{
			m_ControlMgr.m_DBMgr.m_SettingDB.V_NewIfNoviceTips_7 = 1;
			m_ControlMgr.m_PhoneHelper.GetEventTrack("7_BackHome", "TutorialStepNew", "TutorialNew", 1L);
		}
		if (m_ControlMgr.m_DBMgr.m_SettingDB.V_NewNoviceTips == 0)
		{
			m_ControlMgr.m_DBMgr.m_SettingDB.SaveNewNoviceTipsInfo();
		}
		CheckADHasPlay();
		m_ControlMgr.m_PhoneHelper.CheckAppNum();
		// For a stored pending purchase, types 1 and 3 are rechecked with their saved values and
		// types 2 and 4 are just deleted. Every case, including other types, returns and ends
		// Start.
		if (m_ControlMgr.m_DBMgr.m_SettingDB.IfLastPurchase())
		{
			switch (m_ControlMgr.m_DBMgr.m_SettingDB.GetLastPurchase().PurchaseType)
			{
			default:
				return;
			case 1:
				m_ControlMgr.m_DBMgr.m_ShopDB.F_CheckBuyIsSuccessPig2(m_ControlMgr.m_DBMgr.m_SettingDB.GetLastPurchase().PurchaseValue3, m_ControlMgr.m_DBMgr.m_SettingDB.GetLastPurchase().PurchaseValue1, m_ControlMgr.m_DBMgr.m_SettingDB.GetLastPurchase().PurchaseValue2);
				return;
			case 2:
				m_ControlMgr.m_DBMgr.m_SettingDB.DeleteLastPurchase();
				return;
			case 3:
				m_ControlMgr.m_DBMgr.m_ShopDB.F_CheckBuyIsSuccess2(m_ControlMgr.m_DBMgr.m_SettingDB.GetLastPurchase().PurchaseValue4, m_ControlMgr.m_DBMgr.m_SettingDB.GetLastPurchase().PurchaseValue1, m_ControlMgr.m_DBMgr.m_SettingDB.GetLastPurchase().PurchaseValue2, m_ControlMgr.m_DBMgr.m_SettingDB.GetLastPurchase().PurchaseValue3);
				return;
			case 4:
				m_ControlMgr.m_DBMgr.m_SettingDB.DeleteLastPurchase();
				return;
			}
		}
	}

	/// <summary>
	/// Close callback of the daily turntable popup. Clearing the list keeps a later server reply
	/// from finding leftover entries.
	/// </summary>
	private void CloseDailyTurntable()
	{
		m_ControlMgr.m_DBMgr.m_LvDB.V_DailyTurntable.Clear();
		CheckDailyTurntable = true;
	}

	/// <summary>
	/// Reads a one-shot handoff in PlayerPrefs. The stored ad type is copied into ClickAdType, then
	/// the key is deleted and saved, so it applies only once.
	/// </summary>
	private void CheckADHasPlay()
	{
		if (PlayerPrefs.GetString("HasPlayAd", "false") != "false")
		{
			m_ControlMgr.m_PhoneHelper.ClickAdType = PlayerPrefs.GetString("HasPlayAd");
			m_ControlMgr.m_DBMgr.m_SettingDB.V_NoAlertCoins = "1";
			PlayerPrefs.DeleteKey("HasPlayAd");
			PlayerPrefs.Save();
		}
	}

	/// <summary>
	/// Needs m_missionInfo to be set. V_DownFileSize is recorded only when free space covers the
	/// file size; with 500 free against 800 needed it returns false and records nothing.
	/// </summary>
	private bool IsEnoughFreeSpace()
	{
		long freeSpace = m_ControlMgr.m_PhoneHelper.F_GetCanUseSpace();
		if (freeSpace < m_missionInfo.FileSize)
		{
			return false;
		}
		m_ControlMgr.m_ResHelper.V_DownFileSize = m_missionInfo.FileSize;
		return true;
	}

	private void DownLoadFinsh_CallBack(string xml)
	{
		int.Parse(xml);
	}

	/// <summary>
	/// Works on the head of V_NextOpenMission. If the pack file is already on disk, it drops that
	/// entry and recurses, so it settles on the first mission without a pack and starts at most one
	/// download. It returns without change when the mission is unknown, its resources are already
	/// loaded, a download is running or space is short.
	/// </summary>
	private void DownLoadNextLevel()
	{
		if (m_ControlMgr.m_DBMgr.m_LvDB.V_NextOpenMission.Count <= 0)
		{
			return;
		}
		m_missionInfo = m_ControlMgr.m_DBMgr.m_MissionDB.F_GetChapterInfoByName(m_ControlMgr.m_DBMgr.m_LvDB.V_NextOpenMission[0]);
		if (m_missionInfo == null)
		{
			return;
		}
		m_MissionResPackPath = "ms2/" + m_missionInfo.name + ".ab";
		if (m_ControlMgr.m_ResHelper.F_IsHasMissionRes(m_missionInfo.name))
		{
			return;
		}
		if (!m_ControlMgr.m_ResHelper.F_IsExitsResPackFile(m_missionInfo.name))
		{
			if (!m_ControlMgr.m_ResHelper.V_IsDownFile && IsEnoughFreeSpace())
			{
				m_ControlMgr.m_ResHelper.m_IfDownLoadNExtLevel = true;
				m_ControlMgr.m_ResHelper.F_StartDownLoadResPack(m_missionInfo.DownUrl, m_MissionResPackPath, m_missionInfo.name, DownLoadFinsh_CallBack);
			}
		}
		else
		{
			m_ControlMgr.m_DBMgr.m_LvDB.V_NextOpenMission.RemoveAt(0);
			DownLoadNextLevel();
		}
	}

	/// <summary>
	/// Timeout path for the overlay. It resets the flags so a later resync can arm a new timeout.
	/// </summary>
	private void CheckMisInfoOver()
	{
		CheckMisInfoBg.SetActive(false);
		CheckMisInfoBgClickTimeGo = 0f;
		m_ControlMgr.m_ResHelper.IconDownLoadStart = false;
		CheckMisInfoOverStart = true;
	}

	/// <summary>
	/// The default 1990 date makes the first ever check trigger cleanup. With the saved stamp 11
	/// days old, it stores now and sets CleanOldRes, and Update deletes old files 5 seconds later.
	/// The stamp is written and parsed in the current culture's format.
	/// </summary>
	private void CheckNeedToClean()
	{
		if (DateTime.Now.Subtract(Convert.ToDateTime(PlayerPrefs.GetString("CleanOldRes", "1990-1-1 00:00:00"))).TotalDays > 10.0)
		{
			PlayerPrefs.SetString("CleanOldRes", DateTime.Now.ToString());
			PlayerPrefs.Save();
			CleanOldRes = true;
			Debug.Log("又到了删除旧资源的日子了");
		}
	}

	private void Update()
	{
		// Ad refresh runs only while V_IFAd holds, and also sets the lobby ad object's visibility
		// on each tick.
		if (m_ControlMgr.m_DBMgr.m_LvDB.V_IFAd)
		{
			m_ChangeTimeGo += Time.deltaTime;
			if (m_ChangeTimeGo >= m_ChangeTime)
			{
				m_ChangeTimeGo = 0f;
				m_ControlMgr.m_PhoneHelper.F_MoneyNotEnoughVideoFisrtRequest(false);
				if (SenceAdObj != null && m_ControlMgr.m_DBMgr.m_LvDB.HasFirstNoOffersYesAD && m_ControlMgr.m_PhoneHelper.IsADLobby == "true")
				{
					SenceAdObj.SetActive(true);
				}
				else if (SenceAdObj != null)
				{
					SenceAdObj.SetActive(false);
				}
			}
		}
		// Runs only after the server reply has set HasCheckMission and AutoCheckMission while the
		// overlay is up. A resync clears AutoCheckMission, which pauses this block until its reply
		// arrives.
		if (CheckMisInfoBg.activeSelf && m_ControlMgr.m_PhoneHelper.HasCheckMission && m_ControlMgr.m_PhoneHelper.AutoCheckMission)
		{
			ScencePanelFather.SetActive(true);
			if (CheckMisInfoOverStart)
			{
				CheckMisInfoOverStart = false;
				Invoke("CheckMisInfoOver", 50f);
			}
			// The chain starts once per instance, 0.5 seconds later. V_ActivityOne is set so
			// activity popups roll against RateFirst on this first pass.
			if (!CheckMissionOK)
			{
				CheckMissionOK = true;
				m_ControlMgr.m_DBMgr.m_LvDB.V_ActivityOne = true;
				m_ifCheckActive = true;
				Invoke("CheckNeedShowOtherWin", 0.5f);
			}
			m_ControlMgr.m_ResHelper.IconDownLoadStart = true;
			CheckMisInfoBgClickTimeGo += Time.deltaTime;
			// Polls once a second. An empty queue cancels the 50-second timeout, hides the overlay
			// and checks whether old files are due for deletion.
			if (CheckMisInfoBgClickTimeGo >= CheckMisInfoBgClickTime)
			{
				CheckMisInfoBgClickTimeGo = 0f;
				if (m_ControlMgr.m_ResHelper.ListQueue.Count == 0)
				{
					CancelInvoke("CheckMisInfoOver");
					CheckMisInfoOverStart = true;
					m_ControlMgr.m_ResHelper.IconDownLoadStart = false;
					CheckMisInfoBg.SetActive(false);
					CheckNeedToClean();
				}
			}
		}
		// On Android both Escape and Menu send a quit tracking event. Escape is then handled again
		// below on every platform.
		if (Application.platform == RuntimePlatform.Android && Input.GetKeyDown(KeyCode.Escape))
		{
			m_ControlMgr.m_PhoneHelper.GetEventTrack("back_home", "QUIT", "QUIT", 1L);
		}
		if (Application.platform == RuntimePlatform.Android && Input.GetKeyDown(KeyCode.Menu))
		{
			m_ControlMgr.m_PhoneHelper.GetEventTrack("back_home", "QUIT", "QUIT", 1L);
		}
		// Escape closes the open alert through an event if one exists; otherwise it asks the
		// player to confirm quitting.
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			if (m_ControlMgr.m_AlertMgr.F_IsHasAlert())
			{
				m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.EscCloseAlert, null, null);
			}
			else
			{
				m_ControlMgr.m_AlertMgr.F_ShowAlert(EM_AlertStyle.QuitConfirm, string.Empty, null, string.Empty);
				m_ControlMgr.m_PhoneHelper.GetTimingTrackQuit();
			}
		}
		if (CanReUpdate)
		{
			m_PassTime += Time.deltaTime;
			if (m_PassTime >= m_ReUpdate)
			{
				// Example: at 120 seconds with canAutoLoad true, the timer resets, the overlay
				// returns and SyncMissionAndPay posts a new request.
				if (m_ControlMgr.m_PhoneHelper.canAutoLoad)
				{
					m_PassTime = 0f;
					m_ControlMgr.m_PhoneHelper.AutoCheckMission = false;
					CheckMisInfoBg.SetActive(true);
					SyncMissionAndPay();
				}
				else
				{
					m_PassTime = 30f;
				}
			}
		}
		else
		{
			m_PassTime = 0f;
		}
		if (CleanOldRes)
		{
			m_PassTime2 += Time.deltaTime;
			if (m_PassTime2 >= m_ReUpdate2)
			{
				m_PassTime2 = 0f;
				CleanOldRes = false;
				// Deletes old files from four resource folders, passing the same 10 to each.
				m_ControlMgr.m_ResHelper.F_DeleteOldFile("active", 10);
				m_ControlMgr.m_ResHelper.F_DeleteOldFile("panel", 10);
				m_ControlMgr.m_ResHelper.F_DeleteOldFile("shopNew", 10);
				m_ControlMgr.m_ResHelper.F_DeleteOldFile("quest", 10);
			}
		}
	}

	public void HandleEventMsg(EM_GAMEEVENT EventId, string Parameter1, string Parameter2)
	{
		switch (EventId)
		{
		case EM_GAMEEVENT.VipInfoOk:
			ShowVipInfo();
			break;
		case EM_GAMEEVENT.GetBagOK:
			// ifBag is set by CheckStartGameBag, so a GetBagOK arriving when no start-game bag was
			// offered is ignored.
			if (ifBag)
			{
				getStartGameBag();
				ifBag = false;
			}
			break;
		case EM_GAMEEVENT.GetBagNotOK:
			getRewardNotSuccess();
			break;
		case EM_GAMEEVENT.ClearScence:
			Destroy(Center);
			break;
		case EM_GAMEEVENT.ChangeSound:
			// Only "0" and "1" change the music; any other value is ignored.
			if (Parameter1 == "0")
			{
				StopBGSound();
			}
			else if (Parameter1 == "1")
			{
				PlayBGSound();
			}
			break;
		case EM_GAMEEVENT.ActiveOk:
		{
			// F_GetActiveEff returns -1 when the effect is not active. Only effect 1 changes the
			// view, writing its value with thousands separators into the format string looked up
			// by id.
			float activeEff = m_ControlMgr.m_DBMgr.m_SettingDB.F_GetActiveEff(6);
			if (activeEff != -1f)
			{
				if (m_ControlMgr.m_DBMgr.m_LvDB.F_CtrlsInfo(3))
				{
				}
			}
			else if (m_ControlMgr.m_DBMgr.m_LvDB.F_CtrlsInfo(3))
			{
			}
			activeEff = m_ControlMgr.m_DBMgr.m_SettingDB.F_GetActiveEff(1);
			if (activeEff != -1f)
			{
				ExpLabX2.text = string.Format(m_ControlMgr.m_DBMgr.F_GetStrById(10144), activeEff.ToString("n0"));
			}
			activeEff = m_ControlMgr.m_DBMgr.m_SettingDB.F_GetActiveEff(8);
			if (activeEff != -1f)
			{
			}
			if (m_ControlMgr.m_DBMgr.m_SettingDB.F_GetActiveEff(9) != -1f)
			{
			}
			m_ActivityNum = m_ControlMgr.m_DBMgr.m_SettingDB.V_ActivityInfoNum;
			if (m_ActivityNum > 0)
			{
				for (int i = 0; i < m_ActivityNum; i++)
				{
					m_activityTemp = m_ControlMgr.m_DBMgr.m_SettingDB.F_GetActiveByIndex(i);
					// Cache paths are "active/" plus the MD5 hash of each image URL. Both images
					// are downloaded only when the background image is missing; the goto image is
					// not checked on its own.
					m_BackImg = "active/" + m_ControlMgr.m_PhoneHelper.CalculateMD5Hash(m_activityTemp.ActiveImgAdd);
					m_GoToImg = "active/" + m_ControlMgr.m_PhoneHelper.CalculateMD5Hash(m_activityTemp.GotoImgAdd);
					if (!m_ControlMgr.m_ResHelper.F_IsExitsFileInRes(m_BackImg))
					{
						m_ControlMgr.m_ResHelper.F_DownLoadFile(m_activityTemp.ActiveImgAdd, m_BackImg, null);
						m_ControlMgr.m_ResHelper.F_DownLoadFile(m_activityTemp.GotoImgAdd, m_GoToImg, null);
					}
				}
			}
			m_ControlMgr.m_ResHelper.F_DownLoadFile("Go.png", string.Empty, null);
			break;
		}
		case EM_GAMEEVENT.ScenceViewRace:
			// Shows the race-end bonus only when a rank bonus exists and the end info is present.
			if (m_ControlMgr.m_DBMgr.m_RaceDB.V_HasRankBonus() && m_ControlMgr.m_DBMgr.m_RaceDB.V_GetRaceEndInfo != null)
			{
				m_ControlMgr.m_AlertMgr.F_ShowAlert(EM_AlertStyle.EndHasBonus, "0", null, string.Empty);
			}
			break;
		case EM_GAMEEVENT.FacebookBonusEvent:
			// Only "-1" shows the bonus popup, and it clears IfFacebookBonus so CheckFacebookBonus
			// does not show it again.
			if (Parameter1 == "-1")
			{
				m_ControlMgr.m_PhoneHelper.IfFacebookBonus = false;
				m_ControlMgr.m_AlertMgr.F_ShowAlert(EM_AlertStyle.FaceBookBonus, "0", gameObject, "CloseOtherWin");
			}
			break;
		}
	}

	private void OnClickGetMoreGold()
	{
		m_ControlMgr.m_DBMgr.m_LvDB.F_ChangePlayerPoint(2000L);
	}

	private void OnClickAbout()
	{
		m_ControlMgr.m_AlertMgr.F_ShowAlert(EM_AlertStyle.ContactUs, string.Empty, null, string.Empty);
	}

	private void OnClickSign()
	{
	}

	private void OnClickRank()
	{
		m_ControlMgr.m_AlertMgr.F_ShowAlert(EM_AlertStyle.Top100, string.Empty, null, string.Empty);
		m_ControlMgr.m_PhoneHelper.CallNormetiaAnalysislog("T06", "03");
	}

	private void OnClickQuit()
	{
		m_ControlMgr.m_DBMgr.F_ChangeScence("Quit");
	}

	private void OnClickOpenVip()
	{
		m_ControlMgr.m_AlertMgr.F_ShowAlert(EM_AlertStyle.VipShowInfo, string.Empty, null, string.Empty);
		m_ControlMgr.m_PhoneHelper.CallNormetiaAnalysislog("T06", "02");
	}

	/// <summary>
	/// Returns true only when V_ShowActiveIndex is past every activity. Otherwise it returns false
	/// and either shows that activity's popup or skips it; both paths advance through CloseActive.
	/// The roll is in [0, 1] and is compared against RateFirst on the first pass, otherwise against
	/// Rate. With a rate of 0.3, a roll of 0.25 shows the popup and 0.7 skips it.
	/// </summary>
	public bool StartShowActive()
	{
		if (m_ControlMgr.m_DBMgr.m_SettingDB.V_ShowActiveIndex < m_ControlMgr.m_DBMgr.m_SettingDB.V_ActivityInfoNum)
		{
			float roll = UnityEngine.Random.Range(0f, 1f);
			if (m_ControlMgr.m_DBMgr.m_LvDB.V_ActivityOne)
			{
				if (roll < m_ControlMgr.m_DBMgr.m_SettingDB.F_GetActiveByIndex(m_ControlMgr.m_DBMgr.m_SettingDB.V_ShowActiveIndex).RateFirst)
				{
					m_ControlMgr.m_AlertMgr.F_ShowAlert(EM_AlertStyle.ActiveInfoBox, m_ControlMgr.m_DBMgr.m_SettingDB.V_ShowActiveIndex.ToString(), gameObject, "CloseActive");
					return false;
				}
				CloseActive();
				return false;
			}
			if (roll < m_ControlMgr.m_DBMgr.m_SettingDB.F_GetActiveByIndex(m_ControlMgr.m_DBMgr.m_SettingDB.V_ShowActiveIndex).Rate)
			{
				m_ControlMgr.m_AlertMgr.F_ShowAlert(EM_AlertStyle.ActiveInfoBox, m_ControlMgr.m_DBMgr.m_SettingDB.V_ShowActiveIndex.ToString(), gameObject, "CloseActive");
				return false;
			}
			CloseActive();
			return false;
		}
		return true;
	}

	private void CloseActive()
	{
		// Invoke finds the method by its string name, so that name must match CloseAciveLate
		// exactly.
		Invoke("CloseAciveLate", 0.05f);
	}

	/// <summary>
	/// Moves to the next activity, or returns to the main chain once all are done. By then
	/// m_ifCheckActive is already false, so the chain goes on to the lobby ad and quest popups.
	/// </summary>
	private void CloseAciveLate()
	{
		m_ControlMgr.m_DBMgr.m_SettingDB.V_ShowActiveIndex++;
		if (m_ControlMgr.m_DBMgr.m_SettingDB.V_ShowActiveIndex < m_ControlMgr.m_DBMgr.m_SettingDB.V_ActivityInfoNum)
		{
			StartShowActive();
		}
		else
		{
			CloseOtherWin();
		}
	}

	private void ShowSetIsNew()
	{
		if (m_ControlMgr.m_DBMgr.m_SettingDB.V_NewInfoNum > 0)
		{
			List<int> list = new List<int>();
			// V_NewsTime holds six underscore-separated integers: year, month, day, hour, minute
			// and second. A first part of "0" means none is saved, and fewer than six numeric
			// parts make parsing or indexing throw.
			string[] timeParts = m_ControlMgr.m_DBMgr.m_SettingDB.V_NewsTime.Split('_');
			if (timeParts[0] != "0")
			{
				foreach (string s in timeParts)
				{
					list.Add(int.Parse(s));
				}
				DateTime savedTime = new DateTime(list[0], list[1], list[2], list[3], list[4], list[5]);
				timeParts = m_ControlMgr.m_DBMgr.m_SettingDB.F_GetNewByIndex(0).NewsTime.Split('_');
				list.Clear();
				foreach (string s in timeParts)
				{
					list.Add(int.Parse(s));
				}
				DateTime newestTime = new DateTime(list[0], list[1], list[2], list[3], list[4], list[5]);
				if (DateTime.Compare(savedTime, newestTime) >= 0)
				{
				}
			}
		}
	}

	private void PlayBGSound()
	{
		// Plays nothing when V_Effect is 0. An already playing clip is stopped first so two
		// looping tracks never overlap.
		if (m_ControlMgr.m_DBMgr.m_SettingDB.V_Effect != 0)
		{
			if (m_ControlMgr.m_DBMgr.m_MissionDB.V_NeedMissionType == "3")
			{
				BGSoundIndex = 1;
			}
			else
			{
				BGSoundIndex = 0;
			}
			if (m_BGSound != null && m_BGSound.isPlaying)
			{
				m_BGSound.Stop();
			}
			m_BGSound = m_ControlMgr.m_SoundMgr.F_PlayNewAudioClip(BGSound[BGSoundIndex], true);
			m_BGSound.volume = 0.8f;
		}
	}

	/// <summary>
	/// Keeps the m_BGSound reference, so PlayBGSound can stop it before starting a new clip.
	/// </summary>
	private void StopBGSound()
	{
		if (m_BGSound != null && m_BGSound.isPlaying)
		{
			m_BGSound.Stop();
		}
	}

	/// <summary>
	/// Returning false stops the popup chain whenever either tips flag is still 0.
	/// </summary>
	private bool CheckNoviceTips()
	{
		if (m_ControlMgr.m_DBMgr.m_SettingDB.V_NoviceTips == 0 || m_ControlMgr.m_DBMgr.m_SettingDB.V_IfNoviceTipsThird == 0)
		{
			return false;
		}
		return true;
	}

	/// <summary>
	/// Shows the first-buy offer when a product id is set and its remainder is nonzero; otherwise
	/// it goes straight on with the chain.
	/// </summary>
	private void CheckFirstBuy()
	{
		if (m_ControlMgr.m_DBMgr.m_SettingDB.FiristBuy_pid != string.Empty && m_ControlMgr.m_DBMgr.m_SettingDB.FirstBuy_remainder != 0L)
		{
			m_ControlMgr.m_AlertMgr.F_ShowAlert(EM_AlertStyle.FirstBuy, string.Empty, gameObject, "CloseOtherWin");
		}
		else
		{
			CloseOtherWin();
		}
	}

	/// <summary>
	/// Rates above 3, 2 and 1 light PigMult[2], [1] and [0]. "2.5" lights PigMult[1], while "1" is
	/// not above 1 and shows the idle sprite. PigMult needs at least three entries.
	/// </summary>
	private void CheckPigMult()
	{
		if (float.Parse(m_ControlMgr.m_DBMgr.m_LvDB.V_PigInfo.PigRate) > 3f)
		{
			PigEff.SetActive(true);
			PigIdel.enabled = false;
			foreach (GameObject mult in PigMult)
			{
				mult.SetActive(false);
			}
			PigMult[2].SetActive(true);
		}
		else if (float.Parse(m_ControlMgr.m_DBMgr.m_LvDB.V_PigInfo.PigRate) > 2f)
		{
			PigEff.SetActive(true);
			PigIdel.enabled = false;
			foreach (GameObject mult in PigMult)
			{
				mult.SetActive(false);
			}
			PigMult[1].SetActive(true);
		}
		else if (float.Parse(m_ControlMgr.m_DBMgr.m_LvDB.V_PigInfo.PigRate) > 1f)
		{
			PigEff.SetActive(true);
			PigIdel.enabled = false;
			foreach (GameObject mult in PigMult)
			{
				mult.SetActive(false);
			}
			PigMult[0].SetActive(true);
		}
		else
		{
			PigEff.SetActive(false);
			PigIdel.enabled = true;
		}
	}

	private bool CheckFacebookBonus()
	{
		// The flag is cleared before the popup is shown, so the bonus appears once per setting of
		// the flag.
		if (m_ControlMgr.m_PhoneHelper.IfFacebookBonus)
		{
			m_ControlMgr.m_PhoneHelper.IfFacebookBonus = false;
			m_ControlMgr.m_AlertMgr.F_ShowAlert(EM_AlertStyle.FaceBookBonus, "0", gameObject, "CloseOtherWin");
			return false;
		}
		return true;
	}

	private bool CheckFBNewPlayer()
	{
		if (m_ControlMgr.m_DBMgr.m_LvDB.V_IsFBFirstLogin)
		{
			m_ControlMgr.m_AlertMgr.F_ShowAlert(EM_AlertStyle.GameSysErr, "99998", gameObject, "CloseOtherWin");
			return false;
		}
		return true;
	}

	/// <summary>
	/// Runs only on its first call per instance; later calls return true without checking.
	/// </summary>
	private bool CheckHasFBInviteBonus()
	{
		if (!m_checkFBInviteFirst)
		{
			m_checkFBInviteFirst = true;
			if (m_ControlMgr.m_DBMgr.m_FriendGiftDB.V_IsFBFriendInvited)
			{
				m_ControlMgr.m_AlertMgr.F_ShowAlert(EM_AlertStyle.GameSysErr, "100000", gameObject, "CloseFBInviteBonus");
				return false;
			}
		}
		return true;
	}

	private bool CheckHasBagBonus()
	{
		if (!m_checkBagFirst)
		{
			m_checkBagFirst = true;
			if (m_ControlMgr.m_DBMgr.m_BagDB.V_BagBonusList.Count > 0)
			{
				m_ControlMgr.m_AlertMgr.F_ShowAlert(EM_AlertStyle.GameSysErr, "99995", gameObject, "CloseBagBonus");
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// numGoing reaching startGameBagNum marks bags as done. Each call sets ifBag, so the next
	/// GetBagOK is handled. With startGameBagNum 2, bags are offered until two claims have come
	/// back, successful or not.
	/// </summary>
	private bool CheckStartGameBag()
	{
		if (numGoing >= startGameBagNum)
		{
			m_checkStartGameBagFirst = true;
		}
		ifBag = true;
		if (!m_checkStartGameBagFirst)
		{
			if (m_ControlMgr.m_DBMgr.m_BagDB.V_StartGameBagNum > 0)
			{
				m_ControlMgr.m_AlertMgr.F_ShowAlert(EM_AlertStyle.GameSysErr, "100001", gameObject, "CloseStartGameBag");
				return false;
			}
			m_checkStartGameBagFirst = true;
		}
		return true;
	}

	private void ShowPlayerDayBonusNew()
	{
	}

	/// <summary>
	/// Shows the next due popup in a fixed order: Facebook bonus, then the novice-tips gate, new
	/// Facebook player, card, fund, first buy, activities, quests and lobby ads. Each shown popup
	/// returns here through its close callback. It does nothing while a version check runs.
	/// </summary>
	public void CheckNeedShowOtherWin()
	{
		if (m_ControlMgr.m_PhoneHelper.CheckingVersion)
		{
			return;
		}
		m_ControlMgr.m_PhoneHelper.reLoadOK = false;
		if (!CheckFacebookBonus())
		{
			return;
		}
		if (!CheckNoviceTips())
		{
			return;
		}
		if (!CheckFBNewPlayer())
		{
			return;
		}
		if (!CheckOnceCard && m_ControlMgr.m_DBMgr.m_LvDB.V_IfCanCollectCard)
		{
			CheckOnceCard = true;
			Debug.Log("222");
			m_ControlMgr.m_AlertMgr.F_ShowAlert(EM_AlertStyle.CardInfo, "1", gameObject, "CloseOtherWin");
			return;
		}
		// The fund popup is offered once, when a maximum is set (not -1) and it is not yet in the
		// collected list.
		if (!CheckOnceFund && m_ControlMgr.m_DBMgr.m_LvDB.V_BuyFundCollectMax != -1 && (m_ControlMgr.m_DBMgr.m_LvDB.V_BuyFundCollect.Count == 0 || (m_ControlMgr.m_DBMgr.m_LvDB.V_BuyFundCollect.Count > 0 && !m_ControlMgr.m_DBMgr.m_LvDB.V_BuyFundCollect.Contains(m_ControlMgr.m_DBMgr.m_LvDB.V_BuyFundCollectMax))))
		{
			CheckOnceFund = true;
			m_ControlMgr.m_AlertMgr.F_ShowAlert(EM_AlertStyle.FundInfo, "1", gameObject, "CloseOtherWin");
			return;
		}
		m_IfCheck = true;
		if (m_ifCheckFirstBuy)
		{
			m_ifCheckFirstBuy = false;
			CheckFirstBuy();
			return;
		}
		if (m_ifCheckActive)
		{
			m_ifCheckActive = false;
			m_ControlMgr.m_DBMgr.m_SettingDB.V_ShowActiveIndex = 0;
			// False means an activity popup is showing or a skip is scheduled; CloseAciveLate
			// resumes the chain afterwards.
			if (!StartShowActive())
			{
				return;
			}
		}
		if (SenceAdObj != null && m_ControlMgr.m_DBMgr.m_LvDB.HasFirstNoOffersYesAD && m_ControlMgr.m_PhoneHelper.IsADLobby == "true")
		{
			SenceAdObj.SetActive(true);
		}
		else if (SenceAdObj != null)
		{
			SenceAdObj.SetActive(false);
		}
		if (m_ControlMgr.m_DBMgr.m_LvDB.QuestInfo_Target_2 != 0 && !HasClickQuest_2)
		{
			HasClickQuest_2 = true;
			m_ControlMgr.m_AlertMgr.F_ShowAlert(EM_AlertStyle.QuestAlert_2, string.Empty, gameObject, "CloseOtherWin");
			return;
		}
		if (m_ControlMgr.m_DBMgr.m_LvDB.QuestInfo_Target_1 != 0 && !HasClickQuest_1)
		{
			HasClickQuest_1 = true;
			m_ControlMgr.m_AlertMgr.F_ShowAlert(EM_AlertStyle.QuestAlert_1, string.Empty, gameObject, "CloseOtherWin");
			return;
		}
		if (m_ControlMgr.m_DBMgr.m_LvDB.QuestInfo_LeftTime_VIP != 0 && !HasClickQuest_VIP)
		{
			HasClickQuest_VIP = true;
			m_ControlMgr.m_AlertMgr.F_ShowAlert(EM_AlertStyle.QuestAlert_VIP, string.Empty, gameObject, "CloseOtherWin");
			return;
		}
		if (m_ControlMgr.m_DBMgr.m_LvDB.QuestInfo_LeftTime_CashBack != 0 && !HasClickQuest_CashBack)
		{
			HasClickQuest_CashBack = true;
			m_ControlMgr.m_AlertMgr.F_ShowAlert(EM_AlertStyle.QuestAlert_CashBack, string.Empty, gameObject, "CloseOtherWin");
			return;
		}
		// In status "2", the bonus popup shows only when the bonus is nonzero. With a zero bonus
		// the quest is marked handled and the chain moves on with no popup.
		if (m_ControlMgr.m_DBMgr.m_LvDB.QuestInfo_Resource_FreeSpinWin != string.Empty && !HasClickQuest_FreeSpinWin)
		{
			HasClickQuest_FreeSpinWin = true;
			if (m_ControlMgr.m_DBMgr.m_LvDB.QuestInfo_Status_FreeSpinWin == "2")
			{
				if (m_ControlMgr.m_DBMgr.m_LvDB.QuestInfo_Bonus_FreeSpinWin != 0)
				{
					m_ControlMgr.m_AlertMgr.F_ShowAlert(EM_AlertStyle.QuestBonus_FreeSpinWin, string.Empty, gameObject, "CloseOtherWin");
					return;
				}
			}
			else
			{
				m_ControlMgr.m_AlertMgr.F_ShowAlert(EM_AlertStyle.QuestAlert_FreeSpinWin, string.Empty, gameObject, "CloseOtherWin");
				return;
			}
		}
		if (m_ControlMgr.m_DBMgr.m_LvDB.QuestInfo_Resource_MathUpWin != string.Empty && !HasClickQuest_MathUpWin)
		{
			HasClickQuest_MathUpWin = true;
			if (m_ControlMgr.m_DBMgr.m_LvDB.QuestInfo_Status_MathUpWin == "2")
			{
				if (m_ControlMgr.m_DBMgr.m_LvDB.QuestInfo_Bonus_MathUpWin != 0)
				{
					m_ControlMgr.m_AlertMgr.F_ShowAlert(EM_AlertStyle.QuestBonus_MathUpWin, string.Empty, gameObject, "CloseOtherWin");
					return;
				}
			}
			else
			{
				m_ControlMgr.m_AlertMgr.F_ShowAlert(EM_AlertStyle.QuestAlert_MathUpWin, string.Empty, gameObject, "CloseOtherWin");
				return;
			}
		}
		// Battle uses null checks instead of the empty-string and "2" checks used for the quests
		// above.
		if (m_ControlMgr.m_DBMgr.m_LvDB.QuestInfo_Resource_Battle != null && !HasClickQuest_Battle)
		{
			HasClickQuest_Battle = true;
			if (m_ControlMgr.m_DBMgr.m_LvDB.QuestInfo_Status_Battle != null)
			{
				if (m_ControlMgr.m_DBMgr.m_LvDB.QuestInfo_Bonus_Battle != 0)
				{
					m_ControlMgr.m_AlertMgr.F_ShowAlert(EM_AlertStyle.QuestBonus_Battle, string.Empty, gameObject, "CloseOtherWin");
					return;
				}
			}
			else
			{
				m_ControlMgr.m_AlertMgr.F_ShowAlert(EM_AlertStyle.QuestAlert1_Battle, string.Empty, gameObject, "CloseOtherWin");
				return;
			}
		}
		if (m_ControlMgr.m_DBMgr.m_LvDB.QuestInfo_Target_MegaWin != 0L && !HasClickQuest_MegaWin)
		{
			HasClickQuest_MegaWin = true;
			m_ControlMgr.m_AlertMgr.F_ShowAlert(EM_AlertStyle.QuestAlert_MegaWin, string.Empty, gameObject, "CloseOtherWin");
			return;
		}
		// The loading-lobby ad shows before HasCheckAd is set and does not end the chain; the
		// block below then sets HasCheckAd.
		if (!m_ControlMgr.m_PhoneHelper.HasCheckAd && m_ControlMgr.m_DBMgr.m_SettingDB.IsAd == "1" && m_ControlMgr.m_DBMgr.m_LvDB.HasFirstNoOffersYesAD && m_ControlMgr.m_PhoneHelper.IsADLoadingLobby == "true")
		{
			m_ControlMgr.m_AlertMgr.F_ShowAlert(EM_AlertStyle.BackToLobbyAd, "loadinglobby");
		}
		if (m_ControlMgr.m_PhoneHelper.HasCheckAd && m_ControlMgr.m_DBMgr.m_SettingDB.IsAd == "1" && m_ControlMgr.m_DBMgr.m_LvDB.HasFirstNoOffersYesAD && m_ControlMgr.m_PhoneHelper.IsADBackLobby == "true")
		{
			// Under "101", the back-to-lobby ad shows only when HasEnterGame is a multiple of 5.
			// At 10 it shows; at 7 it only sets HasCheckAd.
			if (m_ControlMgr.m_DBMgr.F_GetStrById(50000) == "101")
			{
				if (m_ControlMgr.m_PhoneHelper.HasEnterGame % 5 == 0)
				{
					m_ControlMgr.m_AlertMgr.F_ShowAlert(EM_AlertStyle.BackToLobbyAd, "backToLobby");
				}
				else
				{
					m_ControlMgr.m_PhoneHelper.HasCheckAd = true;
				}
			}
			else
			{
				m_ControlMgr.m_AlertMgr.F_ShowAlert(EM_AlertStyle.BackToLobbyAd, "backToLobby");
			}
		}
		else
		{
			m_ControlMgr.m_PhoneHelper.HasCheckAd = true;
		}
		// Reached only when no popup stopped the pass, so later activity rolls use Rate instead of
		// RateFirst.
		m_ControlMgr.m_DBMgr.m_LvDB.V_ActivityOne = false;
	}

	private void DayBonusAddCoinAnim()
	{
		StartCoroutine(WaitForDayBonus());
	}

	private void CloseDayBonus()
	{
		CheckNeedShowOtherWin();
	}

	/// <summary>
	/// After 2 seconds it reports forgo as the result of the open alert.
	/// </summary>
	private IEnumerator WaitForDayBonus()
	{
		yield return new WaitForSeconds(2f);
		m_ControlMgr.m_AlertMgr.F_AfterSetAlertRetVal(EM_AlertRetVal.forgo);
	}

	private void CloseOtherWin()
	{
		CheckNeedShowOtherWin();
	}

	private void CloseFBInviteBonus()
	{
		CheckNeedShowOtherWin();
	}

	/// <summary>
	/// Requests the start-game gift and shows the wait spinner; GetBagOK or GetBagNotOK later hides
	/// it and resumes the chain.
	/// </summary>
	private void CloseStartGameBag()
	{
		m_ControlMgr.m_DBMgr.m_BagDB.F_GetGiftById(m_ControlMgr.m_DBMgr.m_BagDB.V_StartGameBagID, 0);
		waitAnim.SetActive(true);
	}

	private void getStartGameBag()
	{
		numGoing++;
		waitAnim.SetActive(false);
		// Removes the claimed bag from the head of the list, then resumes the chain.
		m_ControlMgr.m_DBMgr.m_BagDB.V_StartGameBagList.RemoveAt(0);
		CheckNeedShowOtherWin();
	}

	private void getRewardNotSuccess()
	{
		numGoing++;
		waitAnim.SetActive(false);
		CheckNeedShowOtherWin();
	}

	private void CloseBagBonus()
	{
		m_ControlMgr.m_DBMgr.m_BagDB.V_BagBonusList.Clear();
		CheckNeedShowOtherWin();
	}

	/// <summary>
	/// Resets the icon download counters and posts "getSlotDynamicInfo" with box=1. The last
	/// argument is true only before the first mission check has finished.
	/// </summary>
	public void SyncMissionAndPay()
	{
		m_ControlMgr.m_ResHelper.IconDownLoadStart = false;
		m_ControlMgr.m_ResHelper.IconDownLoadNum = 0;
		if (m_ControlMgr.m_PhoneHelper.HasMissionInfo)
		{
			ScencePanelFather.SetActive(true);
		}
		m_PassTime = 0f;
		Hashtable par = new Hashtable();
		par.Add("box", "1");
		if (m_ControlMgr.m_PhoneHelper.HasCheckMission)
		{
			m_ControlMgr.m_WebHelper.F_PostInfoGetResult("getSlotDynamicInfo", par, MissionAndPay_CallBack, false);
		}
		else
		{
			m_ControlMgr.m_WebHelper.F_PostInfoGetResult("getSlotDynamicInfo", par, MissionAndPay_CallBack, true);
		}
	}

	/// <summary>
	/// Passes the same reply to each store's parser in turn. The daily turntable popup is shown
	/// first when entries exist. The callback then allows resyncs and sets AutoCheckMission, which
	/// lets Update's overlay block run.
	/// </summary>
	private void MissionAndPay_CallBack(string xml)
	{
		if (m_ControlMgr.m_DBMgr.m_slotsDB.V_NowMission != null)
		{
			m_ControlMgr.m_DBMgr.m_slotsDB.V_NowMission.OnceRewardNum = 0L;
			m_ControlMgr.m_DBMgr.m_slotsDB.m_NowMission = null;
		}
		m_ControlMgr.m_DBMgr.m_SettingDB.ActivityPurchases_CallBack(xml);
		m_ControlMgr.m_DBMgr.m_LvDB.DayBonus_CallBack(xml);
		if (m_ControlMgr.m_DBMgr.m_LvDB.V_DailyTurntable.Count > 0)
		{
			Debug.Log("我要弹每日签到啦");
			CheckDailyTurntable = false;
			m_ControlMgr.m_AlertMgr.F_ShowAlert(EM_AlertStyle.DailyTurntable, string.Empty, gameObject, "CloseDailyTurntable");
		}
		else
		{
			CheckDailyTurntable = true;
		}
		m_ControlMgr.m_DBMgr.m_LvDB.QuestInfoAll_CallBack(xml);
		m_ControlMgr.m_DBMgr.m_SettingDB.PreferentialInfo_CallBack2(xml);
		m_ControlMgr.m_DBMgr.m_LvDB.ExitInfo_CallBack(xml);
		m_ControlMgr.m_DBMgr.m_LvDB.Information_CallBack(xml);
		m_ControlMgr.m_DBMgr.m_LvDB.GetBadge_CallBack(xml);
		m_ControlMgr.m_DBMgr.m_LvDB.GetRactType_CallBack(xml);
		m_ControlMgr.m_DBMgr.m_RaceDB.RaceReward_CallBack(xml);
		m_ControlMgr.m_DBMgr.m_LvDB.Video777_CallBack(xml);
		m_ControlMgr.m_DBMgr.m_MissionDB.JackPot_CallBack2(xml);
		m_ControlMgr.m_DBMgr.m_MissionDB.Race_CallBack(xml);
		m_ControlMgr.m_DBMgr.m_LvDB.UserCollect_CallBack(xml);
		m_ControlMgr.m_DBMgr.m_SettingDB.DailyTasks_CallBack(xml);
		m_ControlMgr.m_DBMgr.m_SettingDB.Interstitials_CallBack(xml);
		m_ControlMgr.m_DBMgr.m_SettingDB.FirstBuy_CallBack(xml);
		if (m_ControlMgr.m_DBMgr.m_LvDB.V_IFAd)
		{
			m_ControlMgr.m_PhoneHelper.F_MoneyNotEnoughVideoFisrtRequest(false);
		}
		// m_StartCheck is false only on the first reply, so the avatar check below runs once.
		if (m_StartCheck)
		{
			m_ControlMgr.m_DBMgr.m_MissionDB.SlotsInfo_CallBack(xml, true);
		}
		else
		{
			m_ControlMgr.m_DBMgr.m_MissionDB.SlotsInfo_CallBack(xml, false);
			// "-1" skips the avatar refresh. It refreshes when no avatar is stored, when the
			// server avatar differs from the stored one, or when they match but a Facebook id is
			// set.
			if (m_ControlMgr.m_DBMgr.m_LvDB.InfoAvatar != "-1")
			{
				if (PlayerPrefs.GetString("PlayIconNum", "false") != "false")
				{
					if (m_ControlMgr.m_DBMgr.m_LvDB.InfoAvatar != PlayerPrefs.GetString("PlayIconNum"))
					{
						SetIcon();
					}
					else if (m_ControlMgr.m_DBMgr.m_LvDB.InformationFBID != "0")
					{
						SetIcon();
					}
				}
				else
				{
					SetIcon();
				}
			}
		}
		if (m_ControlMgr.m_PhoneHelper.m_IsCheckFrist2)
		{
			m_ControlMgr.m_PhoneHelper.m_IsCheckFrist2 = false;
			// The analytics string joins fields as
			// "U:<id>|L:<level>|V:<vip>|A:<points>|B:0|C:<unlocked>|D:0". It is sent once while
			// m_IsCheckFrist2 holds.
			m_ControlMgr.m_PhoneHelper.CallNormetiaAnalysislog("T0F", "U:" + m_ControlMgr.m_DBMgr.m_LvDB.V_UserId + "|L:" + m_ControlMgr.m_DBMgr.m_LvDB.V_Level + "|V:" + m_ControlMgr.m_DBMgr.m_VipDB.V_VipInfo.VipLevel + "|A:" + m_ControlMgr.m_DBMgr.m_LvDB.V_GetNowPoint + "|B:" + 0 + "|C:" + m_ControlMgr.m_DBMgr.m_MissionDB.UnLockMissionNum + "|D:" + 0);
		}
		m_ControlMgr.m_DBMgr.m_ShopDB.F_GetShopInfo();
		m_StartCheck = true;
		CanReUpdate = true;
		m_ControlMgr.m_PhoneHelper.AutoCheckMission = true;
		ShowVipInfo();
		CheckPigMult();
	}

	private void SetInfo()
	{
		Debug.LogError("头像流程:头像变换+" + m_ControlMgr.m_DBMgr.m_LvDB.V_IsFbLogin + "FBID:" + m_ControlMgr.m_DBMgr.m_LvDB.InformationFBID);
		// With a Facebook login and id, it uses the cached picture if present. Otherwise it shows
		// the default "0" icon while a 512x512 picture is fetched through the Graph API.
		if (m_ControlMgr.m_DBMgr.m_LvDB.V_IsFbLogin && m_ControlMgr.m_DBMgr.m_LvDB.InformationFBID != "0")
		{
			Debug.LogError("头像流程:有FB");
			if (!m_ControlMgr.m_ResHelper.F_IsExitsFileInRes(PathFile))
			{
				Debug.LogError("头像流程:去下头像");
				ChangeIcon("0");
				FB.API(FaceBookHelper.GetPictureURL(m_ControlMgr.m_DBMgr.m_LvDB.InformationFBID, 512, 512), HttpMethod.GET, Picture_Callback);
			}
			else
			{
				ChangeFBIcon();
			}
		}
		else
		{
			Debug.LogError("头像流程:没FB");
			ChangeIcon("0");
		}
	}

	private void SetIcon()
	{
		// "0" means the Facebook or default picture; any other value names an icon under
		// Resources/Icon.
		if (m_ControlMgr.m_DBMgr.m_LvDB.InfoAvatar == "0")
		{
			SetInfo();
		}
		else
		{
			ChangeIcon(m_ControlMgr.m_DBMgr.m_LvDB.InfoAvatar);
		}
	}

	private void Picture_Callback(IGraphResult result)
	{
		// On error the default icon set by SetInfo stays in place.
		if (result.Error != null)
		{
			Debug.LogError("头像获取失败，错误信息为：" + result.Error);
			return;
		}
		m_ControlMgr.m_ResHelper.F_SaveImgFromTexture(PathFile, result.Texture);
		ChangeFBIcon();
	}

	/// <summary>
	/// Stores "0" in PlayIconNum, so the next start goes through SetInfo and reuses the cached
	/// file.
	/// </summary>
	public void ChangeFBIcon()
	{
		HeadIcon.material.mainTexture = m_ControlMgr.m_ResHelper.F_LoadImgFromResFile(PathFile);
		HeadIcon.transform.localScale = new Vector3(185f, 185f, 1f);
		CoinsIconOpen(false);
		PlayerPrefs.SetString("PlayIconNum", "0");
		PlayerPrefs.Save();
		Debug.Log("头像加载完成");
	}

	/// <summary>
	/// When no resource exists under that name, the current texture is kept but the name is still
	/// saved. The frame is hidden for every name except "0".
	/// </summary>
	public void ChangeIcon(string PrefabName)
	{
		if (Resources.Load("Icon/" + PrefabName) != null)
		{
			HeadIcon.material.mainTexture = Resources.Load("Icon/" + PrefabName) as Texture2D;
		}
		HeadIcon.transform.localScale = new Vector3(185f, 185f, 1f);
		if (PrefabName != "0")
		{
			CoinsIconOpen(false);
		}
		PlayerPrefs.SetString("PlayIconNum", PrefabName);
		PlayerPrefs.Save();
	}

	/// <summary>
	/// Each shown caller passes false, which hides the frame.
	/// </summary>
	public void CoinsIconOpen(bool isOpen)
	{
		HeadIcon.gameObject.SetActive(false);
		HeadIcon.gameObject.SetActive(true);
		FBkuang.SetActive(isOpen);
	}

	/// <summary>
	/// Loads the cached picture without touching PlayerPrefs or the frame.
	/// </summary>
	public void ChangeIcon()
	{
		HeadIcon.material.mainTexture = m_ControlMgr.m_ResHelper.F_LoadImgFromResFile(PathFile);
		HeadIcon.transform.localScale = new Vector3(185f, 185f, 1f);
		Debug.Log("头像加载完成");
	}

	private void SyncJackPot()
	{
		m_ControlMgr.m_DBMgr.m_MissionDB.F_GetJackPotInfo();
	}

	private void SyncRaceReward()
	{
		m_ControlMgr.m_DBMgr.m_RaceDB.F_GetRaceReward();
	}

	/// <summary>
	/// The sprite name is one above the VIP level; level 0 gives "SVip_1".
	/// </summary>
	private void ShowVipInfo()
	{
		SVipCard.spriteName = "SVip_" + (m_ControlMgr.m_DBMgr.m_VipDB.V_VipInfo.VipLevel + 1);
	}
}
