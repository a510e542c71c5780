/*
 * Holds the slot machine's spin state behind V_ properties, changes the bet and line count, posts
 * double-game, time-bar and spin requests, and turns the XML replies into a 20-cell board,
 * win-line lists, free-spin counters and the daily bar. On a spin, F_SpinServer either refuses at
 * once or posts "spin". Spin_CallBack then resets the board, writes the winning and special icons
 * into m_slotsIcon, fills the cells still at 0 with random icons, sends slotsResultOk and reuses
 * the same reply for the time bar. Several getters clear one-shot flags, so reading them changes
 * state. All callbacks share m_xmlDoc.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Xml;

public partial class SlotsMachineDB : DataBase {
	#region get set方法
	/// <summary>
	/// F_SpinServer copies this into m_IsMoneyNotCanSpin, so it must be set before a spin is
	/// requested to stop that spin.
	/// </summary>
	public bool V_MoneyNotEnough
	{
		get{return m_MoneyNotEnough;}
		set{m_MoneyNotEnough = value;}
	}
	
	public bool V_SendCoinWithoutBuy {
		get{ return m_SendCoinWithoutBuy;}
		set{ m_SendCoinWithoutBuy = value;}
	}

	public float V_SelMult
	{
		get{return m_selMult;}
	}

	public long V_PlayCost
	{
		get{return m_cost;}
	}

	public long V_LastWin {
		get{return m_lastWin;}
		set{m_lastWin = value;}
	}

	public int V_SelectRuleNum
	{
		get{return m_lineNum;}
	}

	public int V_WinRuleNum
	{
		// Win lines, their icons, lengths, cells and bonuses are appended together in
		// Spin_CallBack, so this count equals V_WinRuleBonus.
		get{return m_winLine.Count;}
	}
	public int V_WinRuleBonus
	{
		get{return m_winLineBonus.Count;}
	}

	public EM_RewardStyle V_RewardStyle
	{
		get{return m_SlotsResult;}
		set{m_SlotsResult = value;}
	}

	public int V_IfFirstTop
	{
		get{return m_IfFirstTop;}
		set{m_IfFirstTop = value;}
	}

	public bool V_IfTopFreeSpin
	{
		get{return m_IfTopFreeSpin;}
		set{m_IfTopFreeSpin = value;}
	}

	public bool V_DoubleGameResult
	{
		get{return m_DoubleGameResult;}
		set{m_DoubleGameResult = value;}
	}

	public int V_DoubleGameResult2
	{
		get{return m_DoubleGameResult2;}
		set{m_DoubleGameResult2 = value;}
	}

	public bool V_IfTopFiveOfAKind
	{
		get{return m_IfTopFiveOfAKind;}
		set{m_IfTopFiveOfAKind = value;}
	}
	
	public bool V_IfTopBigWin
	{
		get{return m_IfTopBigWin;}
		set{m_IfTopBigWin = value;}
	}
	
	public bool V_IfDoubleGame
	{
		get{return m_IfDoubleGame;}
		set{m_IfDoubleGame = value;}
	}

	public List<int> V_DoubleGameOld {
		get { return m_DoubleGameOld; }
		set { m_DoubleGameOld = value; }
	}

	public bool V_IfFreeSpinTurn
	{
		get{return m_IfFreeSpinTurn;}
		set{m_IfFreeSpinTurn = value;}
	}
	
	public int V_FreeSpinTurnTime
	{
		get{return m_FreeSpinTurnTime;}
		set{m_FreeSpinTurnTime = value;}
	}
	
	public List<int> V_FreeSpinTurnTimes
	{
		get{return m_FreeSpinTurnTimes;}
		set{m_FreeSpinTurnTimes = value;}
	}
	
	public List<int> V_FreeSpinTurnReSult
	{
		get{return m_FreeSpinTurnReSult;}
		set{m_FreeSpinTurnReSult = value;}
	}
	
	public long V_DoubleGameValue
	{
		get{return m_DoubleGameValue;}
		set{m_DoubleGameValue = value;}
	}
	
	public bool V_IfTopRace
	{
		get{return m_IfTopRace;}
		set{m_IfTopRace = value;}
	}
	
	public bool V_IfTopLevel
	{
		get{return m_IfTopLevel;}
		set{m_IfTopLevel = value;}
	}

	/// <summary>
	/// Remaining free spins of the current mission. Spin_CallBack takes one off for each free spin
	/// and adds any newly won.
	/// </summary>
	public int V_FreeSpinNum {
		get { return m_NowMission.FreeTime; }
	}

	public int V_FreeSpinAll {
		get { return m_NowMission.FreeAll; }
        set { m_NowMission.FreeAll = value; }
	}

	public long V_FreeSpinBonusAll
	{
		get { return m_NowMission.FreeBonusAll; }
        set { m_NowMission.FreeBonusAll = value; }
	}

	/// <summary>
	/// One-shot read: after Spin_CallBack reports new free spins, the first read returns true and
	/// clears the flag, so later reads return false. V_IsNewFreeSpin2 reads the same flag without
	/// clearing it.
	/// </summary>
	public bool V_IsNewFreeSpin
	{
		get{
			if (m_IsNewFreeSpin)
            {
				m_IsNewFreeSpin = false;
				return true;
			}
			return false;
		}
	}
	
	/// <summary>
	/// Reads the separate m_IsNewFreeSpin2 field and never clears it.
	/// </summary>
	public bool V_IsNewFreeSpin3
	{
		get{
			if(m_IsNewFreeSpin2){
				return true;
			}
			return false;
		}
	}

	public bool V_IsNewFreeSpin2
	{
		get{return m_IsNewFreeSpin;}
	}
	
	public bool V_IsSellectFreeSpin
	{
		get{return m_IsSellectFreeSpin;}
		set{m_IsSellectFreeSpin = value;}
	}
	
	public List<int> V_SellectFreeSpinIndex
	{
		get{return m_SellectFreeSpinIndex;}
		set{m_SellectFreeSpinIndex = value;}
	}
	
	public List<int> V_SellectFreeSpinBonus
	{
		get{return m_SellectFreeSpinBonus;}
		set{m_SellectFreeSpinBonus = value;}
	}
	
	public List<int> V_SellectFreeSpinNum
	{
		get{return m_SellectFreeSpinNum;}
		set{m_SellectFreeSpinNum = value;}
	}

	public int V_NewFreeSpin {
		get { return m_FreeNewNum; }
	}

	public bool V_InFreeSpin {
		get { return m_InFreeSpin; }
	}

	public bool V_SpinInFreeSpin {
		get { return m_SpinInFreeSpin; }
		set { m_SpinInFreeSpin = value; }
	}

	public bool V_FirstEndFreeSpin {
		get { return m_IsEndFreeSpin; }
		set { m_IsEndFreeSpin = value; }
	}
	public bool V_FirstEndFreeSpin2 {
		get { return m_IsEndFreeSpin2; }
		set { m_IsEndFreeSpin2 = value; }
	}

	public bool V_Speconce {
		get { return m_Speconce; }
		set { m_Speconce = value; }
	}

	public bool V_IsStartFreeSpin
	{
		get { return m_IsStartFreeSpin; }
        set { m_IsStartFreeSpin = value; }
	}

	/// <summary>
	/// One-shot read: the first read after m_IsStartMiniGame is set returns true, clears that flag
	/// and zeroes the mission's MiniGame count, so V_MiniGameNum reads 0 afterwards.
	/// </summary>
	public bool V_IsLeftMiniGame
	{
		get
		{
			if (m_IsStartMiniGame)
			{
				m_IsStartMiniGame = false;
				m_NowMission.MiniGame = 0;
				return true;
			}
			return false;
		}
	}

	public int V_MiniGameNum {
		get { return m_NowMission.MiniGame; }
	}
	
	/// <summary>
	/// One-shot read like V_IsNewFreeSpin: returns true once, then false until the flag is set
	/// again.
	/// </summary>
	public bool V_IsMaxIconShow
	{
		get
		{
			if (m_IsMaxNumIconShow)
			{
				m_IsMaxNumIconShow = false;
				return true;
			}
			return false;
		}
	}

	/// <summary>
	/// Captured by Spin_CallBack on the spin that uses up the last free spin. InitSlotsLine zeroes
	/// it on every spin reply.
	/// </summary>
	public int V_EndFreeAllNum
	{
		get { return m_FreeEndAllNum; }
	}
	
	public float V_EndFreeWin
	{
		get { return m_FreeEndWin; }
	}

	/// <summary>
	/// Number of special wins parsed from the reply's spe attribute.
	/// </summary>
	public int V_SpeWinNum
	{
		get{return m_speLine.Count;}
	}
	/// <summary>
	/// True when the last F_SpinServer call was refused for lack of coins.
	/// </summary>
	public bool V_NotEnoughMoney
	{
		get{return m_IsMoneyNotCanSpin;}
	}
	public List<int> V_RewardBoxAnim
	{
		get{return m_RewardBoxAnim;}
		set{m_RewardBoxAnim = value;}
	}
	
	public List<int> V_RewardIconAnim
	{
		get{return m_RewardIconAnim;}
		set{m_RewardIconAnim = value;}
	}
	
	public List<int> V_RewardIconAnimFather
	{
		get{return m_RewardIconAnimFather;}
		set{m_RewardIconAnimFather = value;}
	}
		
	public List<int> V_RewardLongIconAnim
	{
		get{return m_RewardLongIconAnim;}
		set{m_RewardLongIconAnim = value;}
	}
	
	public int V_IconColl
	{
		get {return m_IconColl;}
	}
	public int V_IconNowNum
	{
		get {return m_IconNowNum;}
		set {m_IconNowNum = value;}
	}

	public int V_IconFullNum
	{
		get {return m_IconFullNum;}
	}
	
	public int V_IconFullNumOld
	{
		get {return m_IconFullNumOld;}
		set {m_IconFullNumOld = value;}
	}

	public int V_WalletIcon
	{
		get {return m_WalletIcon;}
	}

	public string V_WalletIconBonus
	{
		get {return m_WalletIconBonus;}
	}
	
	public List<int> V_RevealList
	{
		get {return m_RevealList;}
	}

	public int V_RevealListCount
	{
		get {return m_RevealList.Count;}
	}

	public string V_RevealIconIndex
	{
		get {return m_RevealIconIndex;}
	}
	
	public List<string> V_MiddleBigIconList
	{
		get {return m_MiddleBigIconList;}
	}
	
	public int V_MiddleBigIconListCount
	{
		get {return m_MiddleBigIconList.Count;}
	}
	
	public bool V_IfMiddleBigIconEvent
	{
		get {return m_IfMiddleBigIconEvent;}
	}

	public List<int> V_FreeSpinAddList
	{
		get {return m_FreeSpinAddList;}
	}

	public int V_FreeSpinAddNum
	{
		get {return m_FreeSpinAddNum;}
	}

	public bool V_IfFreeSpinAdd
	{
		get {return m_IfFreeSpinAdd;}
	}
	
	public float V_IconBonus{
		get {return m_IconBonus;}
	}

	public int v_MutilWild
	{
		get{return m_MutliWild;}
	}
	
	public int V_MutliHighValue
	{
		get{return m_MutliHighValue;}
	}

	public Dictionary<long, List<long>> v_SpinBonus
	{
		get{return m_SpinBonus;}
		set{m_SpinBonus = value;}
	}

	public Dictionary<int, List<string>> V_Imgs
	{
		get{return m_Imgs;}
		set{m_Imgs = value;}
	}

	public int v_SpinBonusNum
	{
		get{return m_SpinBonusNum;}
		set{m_SpinBonusNum = value;}
	}
	
	public bool V_IfGetDiamond
	{
		get {return m_IfGetDiamond;}
		set {m_IfGetDiamond = value;}
	}

	public bool V_IfGetDiamondBonus
	{
		get {return m_IfGetDiamondBonus;}
		set {m_IfGetDiamondBonus = value;}
	}

	public bool V_IfGetDiamondBonus2
	{
		get {return m_IfGetDiamondBonus2;}
		set {m_IfGetDiamondBonus2 = value;}
	}

	public bool V_IfGetMiniGame
	{
		get {return m_IfGetMiniGame;}
		set {m_IfGetMiniGame = value;}
	}
	
	public List<int> V_DiamondList
	{
		get { return m_DiamondList;}
	}
	
	public int V_FreeBet
	{
		get{return m_FreeBet;}
		set{m_FreeBet = value;}
	}

	public int V_Multiply
	{
		get{return m_Multiply;}
	}
	
	/// <summary>
	/// Maps a reel index to an icon id from the reply's clone pairs. Spin_CallBack clears it for
	/// each reply.
	/// </summary>
	public Dictionary<int, int> V_ChangeIcon
	{
		get{return m_ChangeIconList;}
	}

	public int V_AutoSpinNum
	{
		get{return m_AutoSpinNum;}
		set{m_AutoSpinNum = value;}
	}

	#endregion
	#region 基础计算公式
	public void IAllJackPotValue()
	{
	}
	//初始化老虎机
	private void InitSlotsLine()
	{
		// Resets per-spin state before a reply is applied. Respin count -1 means no respin.
		m_Speconce = false;
		m_FreeEndAllNum = 0;
		m_FreeEndWin = 0;
		m_lastWin = 0;
		m_slotsIcon.Clear();
		// The board always has 20 cells, whatever the panel type. 0 marks a free cell that
		// SortWinSlotsLine may claim and stuffSlotsIcon2 fills later.
		for (int i = 0; i < 20; i++)
		{
			m_slotsIcon.Add(0);
		}
		V_LockWildSoundList.Clear();
		m_IfRespin = false;
		m_RespinNum = -1;
		m_RespinAll = 0;
		m_RespinAnim.Clear ();
		m_SendCoinWithoutBuy = false;
		m_DragonsData.Clear ();
		m_IsDragons = false;
		m_DragonsPosList.Clear ();
		m_DragonsBonus = 0;
		m_DragonsShowBonus = 0;
	}
	
	//更改选择的连线
	public void F_SetUseRuleLine(bool isAdd)
	{
		// The line count wraps around: with m_ruleNum 20, adding at 20 gives 1 and removing at 1
		// gives 20. costNeedUseInfo is then called on the new values.
		if (isAdd)
		{
			m_lineNum++;
			if (m_lineNum > m_ruleNum)
			{
				m_lineNum = 1;
			}
		}
		else
		{
			m_lineNum--;
			if (m_lineNum <= 0)
			{
				m_lineNum = m_ruleNum;
			}
		}
		costNeedUseInfo();
	}

	//更改单注金额
	public void F_SetSlotsMult(bool isAdd)
	{
		// The level DB chooses the next bet step and returns it.
		m_selMult = m_ControlMgr.m_DBMgr.m_LvDB.F_ChangeBet(isAdd);
		costNeedUseInfo();
	}

	//更改选择最大下注
	public void F_SetMaxBet()
	{
		// Max bet selects every rule line together with the level DB's maximum bet.
		m_lineNum = m_ruleNum;
		m_selMult = m_ControlMgr.m_DBMgr.m_LvDB.F_SetMaxBet();
		costNeedUseInfo();
	}

	//设置玩家下注
	public void F_SetPlayerBet(long betRe)
	{
		// A bet chosen by the player also selects every line and is passed to the level DB.
		m_lineNum = m_ruleNum;
		m_selMult = betRe;
        m_ControlMgr.m_DBMgr.m_LvDB.F_SetPlayUseBet(m_selMult);
		costNeedUseInfo();
	}

	//更改选择设置为最低赌注
	public void F_SetCanUseBet()
	{
		// The level DB picks a usable bet for the current line count.
		m_selMult = m_ControlMgr.m_DBMgr.m_LvDB.F_FindCanUseBet(m_lineNum);
		costNeedUseInfo();
	}
	#endregion
	#region 服务器验证
	//双倍游戏
	public void F_DoubleGameServer(int index)
	{
		// The same index is sent as both type and button, together with the mission id. The reply
		// goes to DoubleGame_CallBack.
		Hashtable par = new Hashtable();
		par.Add("type", index.ToString());
		par.Add("button", index.ToString());
        par.Add("sid", m_NowMission.Id);
		m_ControlMgr.m_WebHelper.F_PostInfoGetResult("wm", par, DoubleGame_CallBack, false);
	}
	private void DoubleGame_CallBack(string xml)
	{
		Debug.Log("DoubleGame:"+xml);
		// With a null resolver the document does not fetch external resources such as DTDs while
		// loading.
		m_xmlDoc.XmlResolver = null;
		m_xmlDoc.LoadXml(xml);
		XmlNode resultNode = m_xmlDoc.SelectSingleNode("root/result");
		// The result counts as a win only when the wm attribute is exactly "true". A missing poker
		// attribute or a missing result node gives 0. A non-numeric poker value makes int.Parse
		// throw before the event is sent.
		if (resultNode!=null) {
			if (resultNode.Attributes["wm"] != null) {
				m_DoubleGameResult = resultNode.Attributes["wm"].Value == "true";
			} else {
				m_DoubleGameResult = false;
			}
			if (resultNode.Attributes["poker"] != null) {
				m_DoubleGameResult2 = int.Parse(resultNode.Attributes["poker"].Value);
			} else {
				m_DoubleGameResult2 = 0;
			}
		} else {
			m_DoubleGameResult = false;
			m_DoubleGameResult2 = 0;
		}
        // The event is sent in every case that parses, so listeners hear back even when the reply
        // has no result node.
        m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.DoubleGame, null, null);
	}
	//计时条
	public void F_TimeBarServer()
	{
		// Posts a spin request tagged with box "1" and task "true", using the current line count,
		// bet, mission and account. TimeBar_CallBack handles the reply.
		Hashtable par = new Hashtable();
		par.Add("box", "1");
		par.Add("line", m_lineNum);
		par.Add("bet", m_selMult);
        par.Add("sid", m_NowMission.Id);
		par.Add("aid", m_ControlMgr.m_DBMgr.m_LvDB.V_FBAccount);
		par.Add("task", "true");
		m_ControlMgr.m_WebHelper.F_PostInfoGetResult("spin", par, TimeBar_CallBack, true);
	}
	private void TimeBar_CallBack(string xml)
	{
		m_xmlDoc.XmlResolver = null;
		m_xmlDoc.LoadXml(xml);
		XmlNode resultNode = m_xmlDoc.SelectSingleNode("root/result");

		// The play attribute splits at ':' and the second part holds time_type_go_all. For
		// example, "a:30_2_5_10" gives time 30, type 2, go 5 and all 10. With no ':' the index 1
		// read throws. With an empty second part the fields keep their old values, but the TimeBar
		// event is still sent.
		if (resultNode != null && resultNode.Attributes["play"] !=null) {
			string play = resultNode.Attributes["play"].Value;
			string[] playArr = play.Split (new char[]{ ':' });
			if (playArr [1] != string.Empty) {
				string[] timeBarFields = playArr [1].Split (new char[]{ '_' });
				m_TimeBarTime = int.Parse (timeBarFields [0]);
				m_TimeBarType = int.Parse (timeBarFields [1]);
				m_TimeBarGo = int.Parse (timeBarFields [2]);
				m_TimeBarAll = int.Parse (timeBarFields [3]);
			}
			m_ControlMgr.m_EventMgr.SendEvent (EM_GAMEEVENT.TimeBar, "1", null);
		}
	}
	//转动
	public void F_SpinServer()
	{
		// Short of coins, the spin is refused here and no request is posted.
		m_IsMoneyNotCanSpin = m_MoneyNotEnough;
		if (m_IsMoneyNotCanSpin) {
			m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.slotsResultOk, null, null);
			return;
		}
		// The request carries the line count, bet, mission id, account and the admin test value.
		Hashtable par = new Hashtable();
		par.Add("line", m_lineNum);
		par.Add("bet", m_selMult);
		par.Add("sid", m_NowMission.Id);
		par.Add("aid", m_ControlMgr.m_DBMgr.m_LvDB.V_FBAccount);
		par.Add("test", m_ControlMgr.m_PhoneHelper.AdminTestValue);
		// The test value is cleared right after it is copied, so it goes out with one spin request
		// only.
		m_ControlMgr.m_PhoneHelper.AdminTestValue = string.Empty;
		m_ControlMgr.m_WebHelper.F_PostInfoGetResult("spin", par, Spin_CallBack, true);
	}
	/// <summary>
	/// The reply's result holds win ("ruleId_icons_bonus" joined by '|'), spe ("line,icon,cells"
	/// joined by '|', cells joined by '_'), free (free spins won), mult (0 for none), play, and
	/// this spin's respin (-1 for none), clone ("reel:icon" joined by ','), shan (the cells that
	/// flash as their reel lands) and big (the middle big icons).
	/// </summary>
	private void Spin_CallBack(string xml)
	{
		m_xmlDoc.XmlResolver = null;
		m_xmlDoc.LoadXml(xml);
		XmlNode resultNode = m_xmlDoc.SelectSingleNode("root/result");
		// The board must be reset to zeros before the win lines are read, because SortWinSlotsLine
		// treats a 0 cell as unclaimed.
		InitSlotsLine();
		// A missing respin attribute falls back to "-1".
		m_RespinNum = int.Parse(ConfigValue(resultNode, "respin", "-1"));
		m_ChangeIconList.Clear();
		// Each clone entry is "reel:icon". For example, "2:9" maps reel 2 to icon 9, and a later
		// entry for the same reel overwrites it.
		foreach (string clone in ConfigList(resultNode, "clone")) {
			string[] cloneArr = clone.Split(':');
			m_ChangeIconList[int.Parse(cloneArr[0])] = int.Parse(cloneArr[1]);
		}
		SpeedUpReelShan = ConfigList(resultNode, "shan");
		m_MiddleBigIconList = ConfigList(resultNode, "big");
		m_winLine.Clear();
		m_winPoint.Clear();
		m_winNum.Clear();
		m_winLineList.Clear();
		m_winLineBonus.Clear();
		m_speLine.Clear();
		m_spePoint.Clear();
		m_spePos.Clear();
		// Decided before this reply's new free spins are added, so the spin that first wins free
		// spins is not counted as a free spin.
		m_SpinInFreeSpin = m_NowMission.FreeTime > 0;
		// The win, spe, mult and free attributes must be present. Attributes returns null for a
		// missing one, and .Value then throws.
		string win = resultNode.Attributes["win"].Value;
		if (win != string.Empty) {
			// For an entry such as "3_5,5,5_200": rule 3, icons 5,5,5 and bonus 200. The icons go
			// into rule 3's first three cells, m_winPoint gets 5, m_winNum gets 3, m_winLineList
			// gets those three cell indices joined by commas, and 200 is added to m_lastWin.
			// GetRange throws if the entry has more icons than the rule has cells.
			foreach (string line in win.Split('|')) {
				string[] lineArr = line.Split('_');
				int ruleId = int.Parse(lineArr[0]);
				string[] icons = lineArr[1].Split(',');
				SortWinSlotsLine(ruleId, lineArr[1]);
				List<string> cells = new List<string>(m_ControlMgr.m_DBMgr.m_RuleConfig.F_GetRuleInfoById(ruleId).Split(','));
				m_winLine.Add(ruleId);
				m_winPoint.Add(int.Parse(icons[0]));
				m_winNum.Add(icons.Length);
				m_winLineList.Add(string.Join(",", cells.GetRange(0, icons.Length).ToArray()));
				m_winLineBonus.Add(lineArr[2]);
				m_lastWin += long.Parse(lineArr[2]);
			}
		}
		string spe = resultNode.Attributes["spe"].Value;
		if (spe != string.Empty) {
			foreach (string speWin in spe.Split('|')) {
				// The last entries of m_spePoint and m_spePos are read as this entry's icon and
				// cells, so SplitSpecWinStr has to append to both. Special cells are written after
				// the win lines and overwrite them.
				SplitSpecWinStr(speWin);
				int iconId = m_spePoint[m_spePoint.Count - 1];
				HandleSpecialInfo(iconId);
				foreach (string cell in m_spePos[m_spePos.Count - 1].Split('_')) {
					m_slotsIcon[int.Parse(cell)] = iconId;
				}
			}
		}
		// A positive mult scales the whole win, for example 150 × 3 = 450, while 0 leaves it
		// unchanged. This happens before the free-spin total is updated, so the round total gets
		// the scaled win.
		m_FreeBet = int.Parse(resultNode.Attributes["mult"].Value);
		if (m_FreeBet > 0) {
			m_lastWin *= m_FreeBet;
		}
		int free = int.Parse(resultNode.Attributes["free"].Value);
		// Free spins won take precedence over a normal reward, even when m_lastWin is positive.
		m_SlotsResult = free > 0 ? EM_RewardStyle.freeSpinReward : (m_lastWin > 0 ? EM_RewardStyle.normalReward : EM_RewardStyle.noReward);
		// A free spin is counted and its win added to the round; new free spins start or extend it.
		if (m_SpinInFreeSpin) {
			m_NowMission.FreeTime--;
			m_NowMission.FreeBonusAll += m_lastWin;
		} else if (free > 0) {
			m_NowMission.FreeAll = 0;
			m_NowMission.FreeBonusAll = 0;
		}
		// With FreeTime 1 on a free spin that wins 5 more, the decrement gives 0, then 5 is added,
		// so the round goes on with FreeAll up by 5.
		if (free > 0) {
			m_IsNewFreeSpin = true;
			m_FreeNewNum = free;
			m_NowMission.FreeTime += free;
			m_NowMission.FreeAll += free;
		}
		m_InFreeSpin = m_NowMission.FreeTime > 0;
		// When the spin used up the last free spin, the round's total spins and win are stored for
		// V_EndFreeAllNum and V_EndFreeWin.
		if (m_SpinInFreeSpin && !m_InFreeSpin) {
			m_IsEndFreeSpin = true;
			m_FreeEndAllNum = m_NowMission.FreeAll;
			m_FreeEndWin = m_NowMission.FreeBonusAll;
		}
		// Random fill must come after the win and special cells are placed, because it only fills
		// cells still at 0.
		stuffSlotsIcon2();
		OutTheSlotsIconData();
		CheckSpecAndShow2();
		// Listeners get slotsResultOk before the time bar fields are updated from the same reply.
		// TimeBar_CallBack reloads m_xmlDoc from this xml.
		m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.slotsResultOk, null, null);
		TimeBar_CallBack(xml);
	}
	
	//每日游戏
	public void DailyBarFirst(string xml)
	{
		m_xmlDoc.XmlResolver = null;
		m_xmlDoc.LoadXml(xml);
		// Reads the top-level task element. When it is absent, an empty string is passed, which
		// zeroes every daily-bar field. A task element without a result attribute throws.
		XmlNode task = m_xmlDoc.SelectSingleNode("task");
		if (task != null) {
			DailyBar_CallBack(task.Attributes["result"].Value);
		} else {
			DailyBar_CallBack(string.Empty);
		}
	}
	public void DailyBar_CallBack(string dailyBar)
	{
		if (dailyBar != string.Empty) {
			// Fields are type_scr_go_all_bonusC[_bonusAll], in the time bar's order, so
			// "1_a_4_10_50" gives go 4, all 10, bonusC 50 and bonusAll 0. At least five fields
			// are required.
			string[] fields = dailyBar.Split (new char[]{ '_' });
			m_DailyBarType = int.Parse (fields [0]);
			m_DailyBarScr = fields [1];
			m_DailyBarGo = int.Parse (fields [2]);
			m_DailyBarAll = int.Parse (fields [3]);
			m_DailyBarBonusC = int.Parse(fields [4]);
			if (fields.Length > 5) {
				m_DailyBarBonusAll = int.Parse (fields [5]);
			} else {
				m_DailyBarBonusAll = 0;
			}
		} else {
			m_DailyBarType = 0;
			m_DailyBarScr = string.Empty;
			m_DailyBarGo = 0;
			m_DailyBarAll = 0;
			m_DailyBarBonusC = 0;
			m_DailyBarBonusAll = 0;
		}
	}
	
	#endregion

	#region 老虎机加载信息
	/// <summary>
	/// Walks the win's icons alongside the rule's cell list. A 0 cell takes the icon, and a cell
	/// already holding the same icon keeps it. A cell holding a different icon from another line
	/// becomes 11. For example, line A puts 5 in cell 4 and line B puts 7 there, so cell 4 becomes
	/// 11. Cell indices must be below 20.
	/// </summary>
	private void SortWinSlotsLine(int RuleId, string WinInfo)
    {
		string ruleInfo = m_ControlMgr.m_DBMgr.m_RuleConfig.F_GetRuleInfoById(RuleId);
		string[] ruleInfoStr = ruleInfo.Split(new char[]{','});
		List<string> ruleInfoList = new List<string>(ruleInfoStr);
		
		string[] winInfoStr = WinInfo.Split(new char[]{','});
		List<string> winInfoList = new List<string>(winInfoStr);
		
		int cellIndex;
		int winIconId;
		
		for(int i = 0; i < winInfoList.Count; i++)
		{
			cellIndex = int.Parse(ruleInfoList[i]);
			winIconId = int.Parse(winInfoList[i]);
			if(m_slotsIcon[cellIndex] == 0)
			{
				m_slotsIcon[cellIndex] = winIconId;
			}
			else
			{
				if(m_slotsIcon[cellIndex] != winIconId){
					m_slotsIcon[cellIndex] = 11;
				}
			}
		}
	}
	//根据面板类型初始化每行的数值
	private void initAllRow()
	{
		// Sets the reel count, cells per reel, total cells and the pixel sizes for the panel type.
		// An unlisted panel type leaves the previous values untouched.
		switch (m_SlotPanel)
		{
		case EM_SlotPanelType.ThreeToFive:
			m_RowCount = 5;
			m_IconInRowCount = 3;
			m_AllIconCount = 15;
			m_RowPexL = 184;
			m_RowPexW = 184;
			m_IconEachRow.Clear();
			m_IconEachRow.Add(3);
			m_IconEachRow.Add(3);
			m_IconEachRow.Add(3);
			m_IconEachRow.Add(3);
			m_IconEachRow.Add(3);
			break;
		case EM_SlotPanelType.FourToFive:
			m_RowCount = 5;
			m_IconInRowCount = 4;
			m_AllIconCount = 20;
			m_RowPexL = 184;
			m_RowPexW = 138;
			m_IconEachRow.Clear();
			m_IconEachRow.Add(4);
			m_IconEachRow.Add(4);
			m_IconEachRow.Add(4);
			m_IconEachRow.Add(4);
			m_IconEachRow.Add(4);
			break;
		case EM_SlotPanelType.FiveToFive:
			m_RowCount = 5;
			m_IconInRowCount = 5;
			m_AllIconCount = 25;
			m_RowPexL = 184;
			m_RowPexW = 110;
			m_IconEachRow.Clear();
			m_IconEachRow.Add(5);
			m_IconEachRow.Add(5);
			m_IconEachRow.Add(5);
			m_IconEachRow.Add(5);
			m_IconEachRow.Add(5);
			break;
		case EM_SlotPanelType.MonkeyKingGraze:
			m_RowCount = 5;
			m_IconInRowCount = 5;
			m_AllIconCount = 19;
			m_RowPexL = 184;
			m_RowPexW = 110;
			m_IconEachRow.Clear();
			m_IconEachRow.Add(3);
			m_IconEachRow.Add(4);
			m_IconEachRow.Add(5);
			m_IconEachRow.Add(4);
			m_IconEachRow.Add(3);
			break;
		case EM_SlotPanelType.ThreeThreeThree:
			m_RowCount = 5;
			m_IconInRowCount = 3;
			m_AllIconCount = 15;
			m_RowPexL = 184;
			m_RowPexW = 184;
			m_IconEachRow.Clear();
			m_IconEachRow.Add(3);
			m_IconEachRow.Add(3);
			m_IconEachRow.Add(3);
			m_IconEachRow.Add(3);
			m_IconEachRow.Add(3);
			break;
		default:
			break;
		}
		// m_AddIconEachRow holds m_RowCount+1 running totals, so entry i is reel i's first cell
		// and the last entry is the total. For 3,4,5,4,3 this gives 0,3,7,12,16,19.
		int iconNum = 0;
		m_AddIconEachRow.Clear();
		for(int i = 0; i <= m_RowCount; i++)
		{
			m_AddIconEachRow.Add(iconNum);
			if(i < m_IconEachRow.Count)
			{
				iconNum += m_IconEachRow[i];
			}
		}
		// One empty list per reel, keyed 0 to m_RowCount-1, which F_GetImg reads.
		m_Imgs.Clear();
		for(int i = 0; i < m_RowCount; i++)
		{
			m_Imgs.Add(i, new List<string>());
		}
	}
	//排列老虎机的图标
	public string F_GetSlotsRowInfo(int rowNum)
    {
		// For an out-of-range reel this logs an error and returns m_IconInRowCount copies of -1,
		// for example "-1,-1,-1" with three per reel.
		if(rowNum < 0 || rowNum >= m_RowCount)
		{
			Debug.LogError("老虎机列信息超出范围，请检查调用位置");
			string emptyRowInfo = string.Empty;
			for(int i = 0; i < m_IconInRowCount;i++)
			{
				if(i < m_IconInRowCount - 1)
				{
					emptyRowInfo += "-1,";
				}
				else
				{
					emptyRowInfo += "-1";
				}
			}
			return emptyRowInfo;
		}
		// A reel's first cell is the sum of the earlier reels' cell counts. On a 3,4,5,4,3 panel,
		// reel 2 starts at 7 and returns cells 7 to 11 joined by commas.
		int rowStartNum = 0;
		for(int i = 0; i < rowNum; i++)
		{
			rowStartNum += m_IconEachRow[i];
		}
		string rowInfo = string.Empty;
		for(int i = 0; i < m_IconEachRow[rowNum];i++)
		{
			if(i < m_IconEachRow[rowNum] - 1)
			{
				rowInfo += m_slotsIcon[rowStartNum + i] + ",";
			}
			else
			{
				rowInfo += m_slotsIcon[rowStartNum + i];
			}
		}
		return rowInfo;
	}

	/// <summary>
	/// Fills each cell still at 0 among the 20 and calls CheckAddIcon on it. The reel is i /
	/// m_IconInRowCount and the position is i % m_IconInRowCount, so with 4 per reel, cell 9 is
	/// reel 2, position 1.
	/// </summary>
	private void stuffSlotsIcon2()
    {
		m_AddIconDList.Clear();
		for (int i = 0; i < 20; i++)
		{
			if(m_slotsIcon[i] == 0)
			{
				int pos = i % m_IconInRowCount;
				int row = i / m_IconInRowCount;
				m_slotsIcon[i] = RandSlotsIcon2(row, pos);
				CheckAddIcon(i);
			}
		}
	}
	//随机填充老虎机图标
	public int F_GetRandomSlotsIcon(int RowNum = 0, int Pos = 0)
    {
		// ThreeThreeThree reels 1 to 3 form long icons. On reel 1, at the start of each group, one
		// of m_CanShowLongIcon entries 56, 59 or 62 is chosen and its show[2] is stored as a base.
		// Every other cell is base + (reel-1)*m_IconInRowCount + pos, so with 3 per reel, reel 3,
		// pos 1 gives base+7.
		int iconId = 0;
		if (m_SlotPanel == EM_SlotPanelType.ThreeThreeThree && RowNum >= 1 && RowNum <= 3)
        {
			int pos = Pos % m_IconEachRow[RowNum];
			int row = Pos / m_IconEachRow[RowNum];
			if(RowNum == 1 && pos == 0)
			{
				if(Pos == 0)
				{
					m_OldRandIcon.Clear();
				}
				int rand = UnityEngine.Random.Range(0,3);
				rand *= 3;
				rand += 56;
				m_OldRandIcon.Add(int.Parse(m_CanShowLongIcon[rand].show[2]));
				iconId = int.Parse(m_CanShowLongIcon[rand].show[2]);
			}
			else
			{
				iconId = m_OldRandIcon[row] + (RowNum - 1) * m_IconInRowCount + pos;
			}
		}
		else
		{
			// Starts from a copy of m_iconStyle and removes this reel's exclusions, then the
			// free-spin or normal-spin exclusions. List.Remove drops only one copy of an id, so an
			// id listed twice in m_iconStyle stays in the pool.
			List<int> ranIconStyle = new List<int>(m_iconStyle);
			List<int> notRandIcon = new List<int>();
			if(m_NowMission.IconOut.ContainsKey(RowNum))
			{
				notRandIcon = m_NowMission.IconOut[RowNum];
				for(int i = 0; i < notRandIcon.Count; i++)
				{
					ranIconStyle.Remove(notRandIcon[i]);
				}
			}
			if(m_ControlMgr.m_DBMgr.m_slotsDB.V_SpinInFreeSpin)
			{
				notRandIcon = m_NowMission.IconOutFreeSpin;
				for(int i = 0; i < notRandIcon.Count; i++)
				{
					ranIconStyle.Remove(notRandIcon[i]);
				}
			}
			else
			{
				notRandIcon = m_NowMission.IconOutSpin;
				for(int i = 0; i < notRandIcon.Count; i++)
				{
					ranIconStyle.Remove(notRandIcon[i]);
				}
			}
			// When the collection name contains RhinoThunder, on reel 4 during free spins, the
			// pool is replaced by a fixed list of ten ids. This discards the exclusions above.
			if(m_ControlMgr.m_DBMgr.m_slotsDB.V_ALLTopCollectName.Contains("RhinoThunder") && m_ControlMgr.m_DBMgr.m_slotsDB.V_SpinInFreeSpin && RowNum == 4)
			{
				ranIconStyle.Clear();
				List<int> temp = new List<int>();
				temp.Add(10);
				temp.Add(11);
				temp.Add(12);
				temp.Add(6);
				temp.Add(15);
				temp.Add(16);
				temp.Add(17);
				temp.Add(18);
				temp.Add(19);
				temp.Add(20);
				ranIconStyle = temp;
			}
			// With an empty pool the method logs an error and returns 1.
			if (ranIconStyle.Count == 0) {
				Debug.LogError ("当前没有可以随机的选择，位置是：");
				return 1;
			}
			// Range(0,100) yields 0 to 99 before the modulo. With 7 candidates, the first two come
			// up 15 times in 100 and the rest 14.
			int index = UnityEngine.Random.Range(0, 100);
			index = index % ranIconStyle.Count;
			iconId = ranIconStyle [index];
		}
		return iconId;
	}
	//获取随机到的老虎机图标,外面需要检测是否还需要启动对应动画
	private int RandSlotsIcon2(int RowNum, int Pos)
    {
		// Same pools as F_GetRandomSlotsIcon, without the RhinoThunder override.
		int iconId = 0;
		if (m_SlotPanel == EM_SlotPanelType.ThreeThreeThree && RowNum >= 1 && RowNum <= 3)
		{
			int pos = Pos % m_IconEachRow[RowNum];
			int row = Pos / m_IconEachRow[RowNum];
			if(RowNum == 1 && pos == 0)
			{
				if(Pos == 0)
				{
					m_OldRandIcon.Clear();
				}
				int rand = UnityEngine.Random.Range(0,3);
				rand *= 3;
				rand += 56;
				m_OldRandIcon.Add(int.Parse(m_CanShowLongIcon[rand].show[2]));
				iconId = int.Parse(m_CanShowLongIcon[rand].show[2]);
			}
			else
			{
				iconId = m_OldRandIcon[row] + (RowNum - 1) * m_IconInRowCount + pos;
			}
		}
		else
		{
			List<int> ranIconStyle = new List<int>(m_iconStyle);
			List<int> notRandIcon = new List<int>();
			if(m_NowMission.IconOut.ContainsKey(RowNum))
			{
				notRandIcon = m_NowMission.IconOut[RowNum];
				for(int i = 0; i < notRandIcon.Count; i++)
				{
					ranIconStyle.Remove(notRandIcon[i]);
				}
			}
			if(m_ControlMgr.m_DBMgr.m_slotsDB.V_SpinInFreeSpin)
			{
				notRandIcon = m_NowMission.IconOutFreeSpin;
				for(int i = 0; i < notRandIcon.Count; i++)
				{
					ranIconStyle.Remove(notRandIcon[i]);
				}
			}
			else
			{
				notRandIcon = m_NowMission.IconOutSpin;
				for(int i = 0; i < notRandIcon.Count; i++)
				{
					ranIconStyle.Remove(notRandIcon[i]);
				}
			}
			
			// HasSameIcon scans the whole board, including cells filled earlier in the same
			// stuffSlotsIcon2 pass. A random fill therefore never adds 13, 12 or 11 while that id
			// already sits in any cell.
			bool isSameWild = HasSameIcon(13);
			bool isSameScatter = HasSameIcon(12);
			bool isSameWildMulti = HasSameIcon(11);
			
			if(isSameWild){
				ranIconStyle.Remove(13);
			}
			if(isSameScatter){
				ranIconStyle.Remove(12);
			}
			if(isSameWildMulti){
				ranIconStyle.Remove(11);
			}
			if (ranIconStyle.Count == 0) {
				Debug.LogError ("当前没有可以随机的选择，位置是：");
				return 1;
			}
			// Range(0,1000) mod 7 gives the first six candidates 143 hits in 1000 and the last
			// 142.
			int index = UnityEngine.Random.Range(0, 1000);
			index = index % ranIconStyle.Count;
			iconId = ranIconStyle [index];
		}
		return iconId;
	}

	//输出老虎机的图标信息
	private void OutTheSlotsIconData()
    {
		// Logs only the first 15 cells as three tab-separated lines. Line i holds cells i, i+3 …
		// i+12, printed from i=2 down to 0, so cell 0 appears at the bottom left.
		string slotsInfo = string.Empty;
		for(int i = 2; i>=0; i--)
		{
			for(int j = i; j < 15; j += 3)
			{
				slotsInfo += m_slotsIcon[j] + "\t";
			}
			slotsInfo += "\n";
		}
		Debug.Log(slotsInfo);
	}
	#endregion
	#region 获取信息信息
	//是否有相同的icon
	private bool HasSameIcon(int IconId)
    {
		// Linear scan of all cells, returning true at the first match.
		for(int i = 0; i < m_slotsIcon.Count; i++)
		{
			if(m_slotsIcon[i] == IconId)
			{
				return true;
			}
		}
		return false;
	}
	//获取某一列信息
	public List<string> F_GetImg(int index)
	{
		// Returns the list stored for the reel, so changes made by the caller show up in m_Imgs.
		// Returns null for an unknown reel.
		if (m_Imgs.ContainsKey (index)) {
			return m_Imgs [index];
		} else {
			return null;
		}
	}

	#endregion
}
