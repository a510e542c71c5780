/*
 * Drives a five-reel slot view: it lays out the reel strips for one of five layouts, starts the
 * reels one after another on a short timer, and stops them one by one once the spin result
 * arrives. HandleEventMsg reacts to game events and starts each phase. Update turns the
 * flag-and-timer fields into delayed calls, so many methods only set a flag that a later frame
 * acts on. Stopping is a chain: StopRollRow stops reel m_RecvCount, RowStartEnd advances that
 * counter and skips reels that never started, and RowInEnd counts finished reels until both
 * counters reach RowCount and SpinEnd "0" goes out. Along the way it places clone overlays,
 * speed-up animations and sounds from the slots database, and for respins it keeps per-reel lock
 * flags that let reels stay still.
 */
using UnityEngine;
using System.Collections.Generic;

public class Slots_5_3Pre : ViewBase, EventHandler
{
    #region   通用变量
    /// <summary>
    /// Layout selector read by initAllRow, 0 to 4; layout 4 also makes reels 1 to 3 start together
    /// and stop together.
    /// </summary>
    public int SlotType;
    public GameObject RowImgPreObj;
    public SlotsRewardMgr SlotsReward;
    /// <summary>
    /// One panel per reel, indexed by reel number; each holds Slots_RowPre objects that this class
    /// drives in bulk through GetComponentsInChildren. StopRowRun's hint path reads the reel number
    /// after the '_' in a panel's name as 1-based.
    /// </summary>
    public Transform[] RowLists;
    /// <summary>
    /// Icon count of each reel, set by initAllRow. Flat icon indices used by events and the
    /// database run down reel 0, then reel 1, and so on, so running sums of these counts map
    /// between flat and per-reel indices.
    /// </summary>
    List<int> EachRow = new List<int>();
    /// <summary>
    /// RowCount is 5 in every layout; the loops over it expect RowLists to hold at least that many
    /// panels.
    /// </summary>
    int RowCount = 5;
    int IconInRowCount = 5;
    public GameObject SlotClone;
    /// <summary>
    /// Per-reel respin lock: true means the reel is not spun on the next respin start. Filled with
    /// false in Start, then set from respin data in Start and from each result in Update.
    /// </summary>
    List<bool> RowPass = new List<bool>();
    /// <summary>
    /// Per-reel record of the last start: true means the reel was skipped and never spun, so the
    /// stop chain counts it as stopped instead of stopping it.
    /// </summary>
    List<bool> RowPassStart = new List<bool>();




    /// <summary>
    /// Reel that the staggered start in Update launches next; it goes back to 0 once every reel is
    /// handled, which is the value Update's stop step later reads.
    /// </summary>
    int m_StartRow;
    /// <summary>
    /// Reel the stop chain is about to stop; RowStartEnd increments it, and RowCount or more means
    /// every reel has been told to stop.
    /// </summary>
    int m_RecvCount;
    /// <summary>
    /// While set, RowInEnd ignores finished reels and Update calls IsSendEndMsg after
    /// m_SendEndMsgTime seconds.
    /// </summary>
    bool m_IsSendEndMsg = false;
    float m_SendEndMsgTime = 1f;
    float m_SendEndMsgGo = 0f;
    /// <summary>
    /// Set when the result reports a money shortfall; while set, RowStartEnd only counts and stops
    /// no further reels.
    /// </summary>
    bool m_IsMoneyNotSpin = false;
    /// <summary>
    /// True while Update is still starting reels; the delayed stop phase waits until it clears.
    /// </summary>
    bool m_IfWait = false;
    // A spin is a respin when the reply before it says so; its own reply can arrive while its
    // reels are still starting.
    bool m_SpinIsRespin = false;
    /// <summary>
    /// Set by initAllRow so that Update sends SpinEnd "1" once, m_DelayTime after the reels are
    /// first built.
    /// </summary>
    bool m_IfFirst = false;
    float m_WaitGo = 0f;
    float m_FirstGo = 0f;
    /// <summary>
    /// Minimum gap in seconds between reel starts. Update checks it once per frame, so two starts
    /// are at least one frame apart even when a frame lasts longer than this.
    /// </summary>
    float m_DelayTime = 0.02f;

    /// <summary>
    /// Running counters that EveryRowBonusScatterCount raises per reel; CleanAllBounsScatterValue
    /// zeroes them.
    /// </summary>
    int m_bounsGOing = 0;
    int m_scatterGOing = 0;
    int m_scatterNumGOing = 0;

    /// <summary>
    /// Passed as the first argument of F_RecvEnd when a reel stops. StopRollRow and StopRowRun set
    /// it from the speed-up reel lists, the mission's runRowName and the scatter counts.
    /// </summary>
    bool m_ifStartBounsScatterEvent = false;
    bool m_ifStartBounsEvent = false;
    bool m_ifStartScatterEvent = false;

    /// <summary>
    /// Per-reel counts of icons with id 12 or 17 and of the mode's scatter ids, one entry per reel
    /// after initScatterBonusCount or initClone.
    /// </summary>
    List<int> m_bonusList = new List<int>();
    List<int> m_scatterList = new List<int>();

    /// <summary>
    /// Flat indices of the counted scatter and bonus icons, in reel order.
    /// </summary>
    List<int> m_scatterPos = new List<int>();
    List<int> m_bonusPos = new List<int>();

    public AudioClip SpeedSoundDelayDef;
    /// <summary>
    /// Looping clip and the source playing it; the source is kept so StopBonusScatterEff can stop
    /// it.
    /// </summary>
    AudioClip m_BonusScatterDelayAudio;
    AudioSource m_BonusScatterDelaySource;

    public AudioClip SpeedSoundStopDef;
    public AudioClip SpeedSoundStopDefB;
    /// <summary>
    /// Clips played once by PlayNewSpeedEff, type 0 using the first pair and any other type the
    /// second; each source is kept so a replay can stop the previous one first.
    /// </summary>
    AudioClip m_NewSpeedAudio;
    AudioSource m_NewSpeedSource;
    AudioClip m_NewSpeedAudioB;
    AudioSource m_NewSpeedSourceB;
    #endregion

    #region Clone变量
    /// <summary>
    /// One-shot flags that make the next StopRowRun give its first row object a delayed stop or an
    /// icon change; set in StopRollRow and on IconStopChangeClone.
    /// </summary>
    bool m_CloneDelayStop = false;
    bool m_CloneChangeIcon = false;
    /// <summary>
    /// Icon id carried by the latest IconStopChangeClone event.
    /// </summary>
    int m_CloneChangeIconID = 0;
    /// <summary>
    /// Set when the last reel has a clone entry; the spin then ends from the IconStopChangeClone
    /// handler, not from IsSendEndMsg.
    /// </summary>
    bool m_Clone5To4 = false;
    /// <summary>
    /// One more than the reel whose clone RowInEnd should place when that reel finishes; 0 means
    /// none is waiting.
    /// </summary>
    int m_CloneHide = 0;
    AudioClip m_LockWildAudio;
    AudioClip m_FreeSpinWildAudio;
    /// <summary>
    /// Clone components created this spin; CleanAllCloneObj destroys their objects and empties the
    /// list.
    /// </summary>
    List<Slots_Clone> m_CloneScr = new List<Slots_Clone>();
    /// <summary>
    /// Makes the next StopRowRun call plain F_RecvEnd on its first row object after the icon
    /// change.
    /// </summary>
    bool m_AfterClone = false;

    /// <summary>
    /// Delays CleanAllCloneObj by m_CloneDelayTime seconds after the stop phase passes the last
    /// reel.
    /// </summary>
    bool m_CleanAllCloneObjDelay = false;
    float m_CloneDelayTime = 0.5f;
    float m_CloneDelayGo = 0f;

    /// <summary>
    /// Set when a result arrives while money is short and the reels have just been started; Update
    /// calls StopSpinResult after m_DelayStopTime seconds.
    /// </summary>
    bool m_DelayStopSpinResult = false;
    float m_DelayStopTime = 0.6f;
    float m_DelayStopGo = 0f;
    /// <summary>
    /// Set by StopRowRunCommon; once all reels have started, Update waits m_DelaySpinTime seconds
    /// and then begins the stop chain.
    /// </summary>
    bool m_DelaySpinResult = false;
    float m_DelaySpinTime = 0.1f;
    float m_DelaySpinGo = 0f;
    AudioClip m_RespinAudio;
    #endregion


    #region
    /// <summary>
    /// Set by the SpinStop event; the next StopRollRow calls then stop each remaining reel with the
    /// fast type 3 stop and skip the effects.
    /// </summary>
    bool m_IfSpinStop = false;
    #endregion

    #region 提示变量表
    /// <summary>
    /// Hint flags that initScatterBonusCount sets to true for each result; the Get flags below are
    /// reset to false there.
    /// </summary>
    bool m_ifFirstAnim = false;
    bool m_ifSecondAnim = false;
    bool m_ifThirdAnim = false;

    bool m_ifFirstAnim2 = false;
    bool m_ifSecondAnim2 = false;
    bool m_ifThirdAnim2 = false;

    bool m_ScattarGet1 = false;
    bool m_ScattarGet2 = false;
    bool m_ScattarGet3 = false;

    bool m_BonusGet1 = false;
    bool m_BonusGet2 = false;
    bool m_BonusGet3 = false;

    /// <summary>
    /// Vertical step per icon for the current layout, used to place row images; layouts with more
    /// icons per reel use smaller steps: 184, 138 or 110.
    /// </summary>
    int m_RowPexW = 184;

    /// <summary>
    /// Set when a reel with no scatter stops in wild free spin; the next reel's stop then turns the
    /// hint off and stops the scatter animations.
    /// </summary>
    bool StopBounsScatterEvent = false;
    #endregion

    #region 加速动画
    public GameObject speedUpAnim_pre;
    public GameObject FirstSpeedUpAnim_pre;
    /// <summary>
    /// One speed-up animation per reel, created in Start in reel order, so CreateFreeSpinAniObj and
    /// the clean-up methods address them by reel number.
    /// </summary>
    List<SpeedUpAnim_pre> ScatterspeedUpList = new List<SpeedUpAnim_pre>();
    /// <summary>
    /// Lists that CreateFirstFreeSpinAniObjFirst fills by type: 0, 1, or any other value.
    /// </summary>
    List<firstSpeedUpAnim_pre> FirstSpeedUpAnimList = new List<firstSpeedUpAnim_pre>();
    List<firstSpeedUpAnim_pre> FirstSpeedUpAnimList2 = new List<firstSpeedUpAnim_pre>();
    List<firstSpeedUpAnim_pre> FirstSpeedUpAnimList3 = new List<firstSpeedUpAnim_pre>();
    /// <summary>
    /// Reels finished or skipped in the current stop phase; RowInEnd and RowStartEnd end the spin
    /// when it reaches RowCount and then reset it.
    /// </summary>
    int m_StopRowNum = 0;
    #endregion

    #region Respin动画相关
    /// <summary>
    /// Loads the RespinTrigger clip from the current mission's resource pack on first call only;
    /// the field stays null when the pack lacks it.
    /// </summary>
    void initRespinSound()
    {
        if (m_RespinAudio == null)
        {
            string missionName = m_ControlMgr.m_DBMgr.m_slotsDB.V_NowMission.name;
            if (m_ControlMgr.m_ResHelper.F_GetAudioClipInResPack(missionName, "RespinTrigger") != null)
            {
                m_RespinAudio = m_ControlMgr.m_ResHelper.F_GetAudioClipInResPack(missionName, "RespinTrigger");
            }
        }
    }
    /// <summary>
    /// Plays the respin clip once, and only when the effect setting is non-zero.
    /// </summary>
    void PlayRespinSound()
    {
        if (m_ControlMgr.m_DBMgr.m_SettingDB.V_Effect != 0)
        {
            m_ControlMgr.m_SoundMgr.F_PlayNewAudioClip(m_RespinAudio, false);
        }
    
    }
    #endregion

    /// <summary>
    /// Builds the reel images before Start, so EachRow and the layout exist when Start creates
    /// per-reel state.
    /// </summary>
    private void Awake()
    {
        safeUseDB();
        initAllRow();
    }

    // Use this for initialization
    void Start()
    {
        // Registers this view for each event that HandleEventMsg branches on.
        RegisterEventHandle(EM_GAMEEVENT.slotsResultOk, this);
        RegisterEventHandle(EM_GAMEEVENT.StartPlayIconAnim, this);
        RegisterEventHandle(EM_GAMEEVENT.EndPlayIconAnim, this);
        RegisterEventHandle(EM_GAMEEVENT.EndFreeSpin, this);
        RegisterEventHandle(EM_GAMEEVENT.SpinEnd, this);
        RegisterEventHandle(EM_GAMEEVENT.IconStopChangeClone, this);
        RegisterEventHandle(EM_GAMEEVENT.StartClone, this);
        RegisterEventHandle(EM_GAMEEVENT.ChangeIconPic, this);
        RegisterEventHandle(EM_GAMEEVENT.ChangeIconPicAlpha, this);
        RegisterEventHandle(EM_GAMEEVENT.PropWildAnim, this);

        RegisterEventHandle(EM_GAMEEVENT.SpinStop, this);

        // Speed-up clips are loaded when either a speed-up animation name or a speed-up sound name
        // is configured.
        if (m_ControlMgr.m_DBMgr.m_slotsDB.V_SpeedUpAnimName != string.Empty ||
            m_ControlMgr.m_DBMgr.m_slotsDB.V_SpeedUpSoundName != string.Empty)
        {
            initSoundEff();
            initNewSpeedSoundEff();
        }
        if (m_ControlMgr.m_DBMgr.m_slotsDB.V_LockWildSound != string.Empty)
        {
            InitLockWildSoundEff();
        }
        if (m_ControlMgr.m_DBMgr.m_slotsDB.V_FreespinWildSound != string.Empty)
        {
            InitFreeSpinWildSoundEff();
        }
        if (m_ControlMgr.m_DBMgr.m_slotsDB.V_Respin != string.Empty)
        {
            initRespinSound();
        }

        // One speed-up animation and one pair of lock flags per reel, so RowPass and RowPassStart
        // end up with RowCount entries.
        for (int i = 0; i < RowCount; i++)
        {
            CreateFreeSpinAniObjFirst(i);
            RowPass.Add(false);
            RowPassStart.Add(false);
        }

        #region Respin逻辑初始化
        //处于respin状态时
        if (m_ControlMgr.m_DBMgr.m_slotsDB.V_NowMission.IfRespin)
        {
            //获取Respin Anim
            Dictionary<int, List<int>> rs = m_ControlMgr.m_DBMgr.m_slotsDB.V_NowMission.RespinAnim;

            // Flattens every icon index listed under any key of RespinAnim into one list.
            List<int> showIndex = new List<int>();

            foreach (int key in rs.Keys)
            {   
                foreach (int id in rs[key])
                {
                    showIndex.Add(id);
                }
            }


            //确定行是否锁住
            for (int i = 0; i < RowPass.Count; i++)
            {
                //不被锁住
                if (!RowPass[i])
                {
                    // Reel i covers flat indices from V_AddIconEachRow[i] up to, but not
                    // including, that value plus V_IconEachRow[i], and it is locked only if every
                    // one of them is in showIndex. With offset 3 and 3 icons, indices 3, 4 and 5
                    // must all be listed.
                    int eachNum = m_ControlMgr.m_DBMgr.m_slotsDB.V_IconEachRow[i];

                    RowPass[i] = true;

                    for (int j = m_ControlMgr.m_DBMgr.m_slotsDB.V_AddIconEachRow[i]; j < m_ControlMgr.m_DBMgr.m_slotsDB.V_AddIconEachRow[i] + eachNum; j++)
                    {
                        if (!showIndex.Contains(j))
                        {
                            RowPass[i] = false;
                            break;
                        }
                    }
                }

            }
        }


        #endregion

    }

    /// <summary>
    /// Shows any hidden icons first, then starts the reels unless money is short.
    /// </summary>
    public void StartSpin()
    {
        ShowAllRowIcon();
        if (!m_ControlMgr.m_DBMgr.m_slotsDB.V_MoneyNotEnough)
        {
            StartRun();
        }         
    }

    /// <summary>
    /// Events that carry parameters are parsed with int.Parse, so those parameters must be integer
    /// text.
    /// </summary>
    public void HandleEventMsg(EM_GAMEEVENT EventId, string Parameter1, string Parameter2)
    {
        //收到返回消息
        if (EventId == EM_GAMEEVENT.slotsResultOk)
        {
            // A shortfall reported with the result: if the reels were started they all stop at
            // once with the type 0 stop, otherwise the spin ends at once with SpinEnd "0".
            if (m_ControlMgr.m_DBMgr.m_slotsDB.V_NotEnoughMoney)
            {
                //需要跑动
                if (!m_ControlMgr.m_DBMgr.m_slotsDB.V_MoneyNotEnough)
                {
                    m_IfSpinStop = false;
                    m_IsMoneyNotSpin = true;
                    StopAllRowRun();
                }
                else
                {
                    m_IfSpinStop = false;
                    m_IsMoneyNotSpin = true;
                    m_RecvCount = 0;
                    m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.SpinEnd, "0");
                }
            }
            else
            {
                // Normal result: go to the stop phase. When money is short, StartSpin did not
                // start the reels, so they start now and the stop waits m_DelayStopTime.
                if (!m_ControlMgr.m_DBMgr.m_slotsDB.V_MoneyNotEnough)
                {
                    StopSpinResult();
                }
                else
                {
                    StartRun();
                    m_DelayStopSpinResult = true;
                }
            }
        }
        else if (EventId == EM_GAMEEVENT.SpinStop)
        {
            // Sets the fast-stop flag for the remaining reels and silences the looping speed-up
            // sound.
            m_IfSpinStop = true;
            StopBonusScatterEff();
        }
        else if (EventId == EM_GAMEEVENT.PropWildAnim)
        {
            // A Parameter1 of 0 skips the animation; otherwise Parameter1 is the times index and
            // Parameter2 the flat icon index.
            if (int.Parse(Parameter1) != 0)
            {
                PropWildAnim(int.Parse(Parameter1), int.Parse(Parameter2));
            }
        }
        else if (EventId == EM_GAMEEVENT.StartPlayIconAnim)
        {
            HideIcon(int.Parse(Parameter1));
        }
        else if (EventId == EM_GAMEEVENT.EndPlayIconAnim)
        {
            ShowIcon();
        }
        else if (EventId == EM_GAMEEVENT.EndFreeSpin || EventId == EM_GAMEEVENT.SpinEnd)
        {
            // Clears the per-spin bonus and scatter state; the speed-up animations are also
            // stopped when an animation name is set or SpeedUpReelShanRow has entries.
            if (m_ControlMgr.m_DBMgr.m_slotsDB.V_SpeedUpAnimName != string.Empty)
            {
                CleanAllBounsScatterValue();
                F_DesSpeedUpAnim();
            }
            else if (m_ControlMgr.m_DBMgr.m_slotsDB.V_SpeedUpSoundName != string.Empty)
            {
                CleanAllBounsScatterValue();
            }
            else if (m_ControlMgr.m_DBMgr.m_slotsDB.SpeedUpReelShanRow.Count > 0)
            {
                CleanAllBounsScatterValue();
                F_DesSpeedUpAnim();
            }
        }
        else if (EventId == EM_GAMEEVENT.IconStopChangeClone)
        {
            // With a last-reel clone the spin finishes here: the chain advances, the last reel's
            // row objects get the final icon, and SpinEnd "0" goes out. Otherwise the next reel's
            // stop carries the icon change through m_CloneChangeIcon and m_AfterClone.
            m_CloneChangeIconID = int.Parse(Parameter1);
            if (m_Clone5To4)
            {
                RowStartEnd();
                StopCloneRun();
                m_RecvCount = 0;
                m_Clone5To4 = false;
                m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.SpinEnd, "0");
            }
            else
            {
                m_AfterClone = true;
                m_CloneChangeIcon = true;
                RowStartEnd();
            }
        }
        else if (EventId == EM_GAMEEVENT.StartClone)
        {
            // Recomputes per-reel bonus and scatter counts and positions for the clone feature.
            initClone();
        }
        else if (EventId == EM_GAMEEVENT.ChangeIconPic)
        {
            ChangeIcon(int.Parse(Parameter1), int.Parse(Parameter2));
        }
        else if (EventId == EM_GAMEEVENT.ChangeIconPicAlpha)
        {
            ChangeIconAlpha(int.Parse(Parameter1), int.Parse(Parameter2));
        }
    }
    /// <summary>
    /// Begins the stop phase, showing the middle big icon first when the mission has one with
    /// entries. F_PlayMiddleBigIcon receives this object and the name MiddleBigIconShowEnd, and
    /// that method continues with StopRowRunCommon.
    /// </summary>
    void StopSpinResult()
    {
        m_IfSpinStop = false;
        m_IsMoneyNotSpin = false;

        if (m_ControlMgr.m_DBMgr.m_slotsDB.V_MiddleBigIcon != string.Empty)
        {
            if (m_ControlMgr.m_DBMgr.m_slotsDB.V_MiddleBigIconListCount > 0)
            {
                SlotsReward.F_PlayMiddleBigIcon(gameObject, "MiddleBigIconShowEnd");
            }
            else
            {
                StopRowRunCommon();
            }
        }
        else
        {
            StopRowRunCommon();
        }

    }
    // Update is called once per frame
    void Update()
    {
        //启动前设计DelayTime等待，避免协程卡帧
        if (m_IfWait)
        {
            m_WaitGo += Time.deltaTime;
            if (m_WaitGo >= m_DelayTime)
            {
                m_WaitGo = 0f;

                // In layout 4, once reel 0 has started, reels 1, 2 and 3 start in the same tick
                // and m_StartRow jumps from 1 to 4; reel 4 starts on the next tick.
                if (SlotType == 4 && m_StartRow == 1)
                {
                    StartRollRow();
                    m_StartRow++;
                    StartRollRow();
                    m_StartRow++;
                    StartRollRow();
                    m_StartRow++;
                }
                else if (m_SpinIsRespin)
                {
                    //无需开启的行
                    if (RowPass[m_StartRow])
                    {
                        // A locked reel is marked as skipped and not spun; the following reel
                        // waits for the next tick.
                        RowPassStart[m_StartRow] = true;
                        m_StartRow++;
                    }
                    else
                    {
                        RowPassStart[m_StartRow] = false;
                        StartRollRow();
                        m_StartRow++;
                    }
                }
                else
                {
                    // Outside respins every reel spins, so any skip mark left by an earlier respin
                    // is cleared.
                    RowPassStart[m_StartRow] = false;
                    StartRollRow();
                    m_StartRow++;
                }

                // After the last reel, starting stops and m_StartRow returns to 0.
                if (m_StartRow == RowLists.Length)
                {
                    m_IfWait = false;
                    m_StartRow = 0;
                }
            }
        }
        if (m_IfFirst)
        {
            m_FirstGo += Time.deltaTime;
            if (m_FirstGo >= m_DelayTime)
            {
                m_FirstGo = 0f;
                m_IfFirst = false;
                m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.SpinEnd, "1");
            }
        }
        // Destroys the clone overlays m_CloneDelayTime seconds after the clean-up was scheduled.
        if (m_CleanAllCloneObjDelay)
        {
            m_CloneDelayGo += Time.deltaTime;
            if (m_CloneDelayGo > m_CloneDelayTime)
            {
                m_CloneDelayGo = 0f;
                m_CleanAllCloneObjDelay = false;
                CleanAllCloneObj();
            }
        }
        if (m_DelayStopSpinResult)
        {
            m_DelayStopGo += Time.deltaTime;
            if (m_DelayStopGo > m_DelayStopTime)
            {
                m_DelayStopGo = 0f;
                m_DelayStopSpinResult = false;
                StopSpinResult();
            }
        }
        // Waiting for !m_IfWait keeps any reel from being told to stop before it has been started.
        if (m_DelaySpinResult && !m_IfWait)
        {
            m_DelaySpinGo += Time.deltaTime;
            if (m_DelaySpinGo > m_DelaySpinTime)
            {
                m_DelaySpinGo = 0f;
                m_DelaySpinResult = false;
                // Scatter and bonus counts are rebuilt from the new result only when speed-up
                // effects are configured.
                if (m_ControlMgr.m_DBMgr.m_slotsDB.V_SpeedUpAnimName != string.Empty ||
                    m_ControlMgr.m_DBMgr.m_slotsDB.V_SpeedUpSoundName != string.Empty)
                {
                    initScatterBonusCount();
                }
                #region 处于respin状态
                // Respin locks are updated from the new result so that the next respin start knows
                // which reels to skip.
                if (m_ControlMgr.m_DBMgr.m_slotsDB.V_RespinNum != -1)
                {
                    //再度触发respin，临时性处理
                    if (m_ControlMgr.m_DBMgr.m_slotsDB.V_RespinNum == 2)
                    {
                        for (int i = 0; i < RowPass.Count; i++)
                        {
                            RowPass[i] = false;
                            RowPassStart[i] = false;
                        }
                    }

                    // A reel locks when every icon on it equals the icon at flat index 0 or is id
                    // 11. If index 0 holds 5 and reel 1 shows 5, 11, 5, reel 1 locks; a 7 anywhere
                    // on it leaves it unlocked. Reels already locked stay locked.
                    int firstIcon = m_ControlMgr.m_DBMgr.m_slotsDB.F_GetIconIntByIndex(0);

                    for (int i = 0; i < RowPass.Count; i++)
                    {
                        if (!RowPass[i])
                        {
                            int eachNum = m_ControlMgr.m_DBMgr.m_slotsDB.V_IconEachRow[i];

                            RowPass[i] = true;

                            for (int j = m_ControlMgr.m_DBMgr.m_slotsDB.V_AddIconEachRow[i]; j < m_ControlMgr.m_DBMgr.m_slotsDB.V_AddIconEachRow[i] + eachNum; j++)
                            {
                                if (m_ControlMgr.m_DBMgr.m_slotsDB.F_GetIconIntByIndex(j) != firstIcon && m_ControlMgr.m_DBMgr.m_slotsDB.F_GetIconIntByIndex(j) != 11)
                                {
                                    RowPass[i] = false;

                                    break;
                                }

                            }
                        }

                    }
                }
                #endregion
                // m_StartRow is 0 here, so this looks at reel 0: if it was skipped at start it
                // counts as stopped and the chain moves on, otherwise reel 0 is stopped.
                if (RowPassStart[m_StartRow])
                {
                    m_StopRowNum++;

                    RowStartEnd();
                }
                else
                {
                    StopRollRow();
                }


            }
        }

        // Delayed end path: IsSendEndMsg runs m_SendEndMsgTime seconds after m_IsSendEndMsg is
        // set.
        if (m_IsSendEndMsg)
        {
            m_SendEndMsgGo += Time.deltaTime;
            if (m_SendEndMsgGo > m_SendEndMsgTime)
            {
                m_SendEndMsgGo = 0f;
                m_IsSendEndMsg = false;
                IsSendEndMsg();
            }
        }
    }
    /// <summary>
    /// Ends the spin: stops the looping sound and, unless a last-reel clone is pending, resets
    /// m_RecvCount and sends SpinEnd "0". With a pending clone, the IconStopChangeClone handler
    /// sends it instead.
    /// </summary>
    void IsSendEndMsg()
    {
        StopBonusScatterEff();
        if (!m_Clone5To4)
        {
            m_RecvCount = 0;
            m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.SpinEnd, "0");
        }

    }
    /// <summary>
    /// Callback named in StopSpinResult; continues the stop phase once the middle big icon is done.
    /// </summary>
    void MiddleBigIconShowEnd()
    {
        StopRowRunCommon();
    }

    #region 提示状态统计

    /// <summary>
    /// Walks the result reel by reel with a running flat index k. Icons with id 12 or 17 count
    /// toward the bonus list and the mode's scatter ids toward the scatter list, and their flat
    /// indices are recorded. With EachRow 3, 4, 5, 4, 3, reel 2 covers k from 7 to 11.
    /// </summary>
    void initScatterBonusCount()
    {
        StopBounsScatterEvent = false;

        m_ScattarGet1 = false;
        m_ScattarGet2 = false;
        m_ScattarGet3 = false;

        m_BonusGet1 = false;
        m_BonusGet2 = false;
        m_BonusGet3 = false;

        m_ifStartBounsScatterEvent = false;
        m_ifStartBounsEvent = false;

        m_bonusList.Clear();
        m_scatterList.Clear();

        m_scatterPos.Clear();
        m_bonusPos.Clear();


        // All six hint flags start true for each result.
        m_ifFirstAnim = true;
        m_ifSecondAnim = true;
        m_ifThirdAnim = true;

        m_ifFirstAnim2 = true;
        m_ifSecondAnim2 = true;
        m_ifThirdAnim2 = true;

        int k = 0;


        for (int i = 0; i < EachRow.Count; i++)
        {
            m_bonusList.Add(0);

            m_scatterList.Add(0);

            for (int j = 0; j < EachRow[i]; j++)
            {
                if (m_ControlMgr.m_DBMgr.m_slotsDB.F_GetIconIntByIndex(k) == 12 || m_ControlMgr.m_DBMgr.m_slotsDB.F_GetIconIntByIndex(k) == 17)
                {
                    m_bonusList[i]++;
                    m_bonusPos.Add(k);
                }

                // Scatter ids depend on the mode: 9 or 13 when a turntable type is set, 11 or 13
                // in wild free spin, otherwise 13 only.
                if (m_ControlMgr.m_DBMgr.m_slotsDB.V_TurntableType != string.Empty)
                {
                    if (m_ControlMgr.m_DBMgr.m_slotsDB.F_GetIconIntByIndex(k) == 9 || m_ControlMgr.m_DBMgr.m_slotsDB.F_GetIconIntByIndex(k) == 13)
                    {
                        m_scatterList[i]++;
                        m_scatterPos.Add(k);
                    }

                }
                else if (m_ControlMgr.m_DBMgr.m_slotsDB.V_WildFreeSpin)
                {
                    if (m_ControlMgr.m_DBMgr.m_slotsDB.F_GetIconIntByIndex(k) == 11 || m_ControlMgr.m_DBMgr.m_slotsDB.F_GetIconIntByIndex(k) == 13)
                    {
                        m_scatterList[i]++;
                        m_scatterPos.Add(k);
                    }
                }
                else
                {
                    if (m_ControlMgr.m_DBMgr.m_slotsDB.F_GetIconIntByIndex(k) == 13)
                    {
                        m_scatterList[i]++;
                        m_scatterPos.Add(k);
                    }
                }

                k++;
            }
        }
    }
    /// <summary>
    /// Same per-reel counting as initScatterBonusCount, but scatter is id 13 in every mode and the
    /// hint flags are left as they are.
    /// </summary>
    void initClone()
    {
        m_bonusList.Clear();
        m_scatterList.Clear();
        m_scatterPos.Clear();
        m_bonusPos.Clear();

        int k = 0;

        for (int i = 0; i < EachRow.Count; i++)
        {
            m_bonusList.Add(0);
            
            m_scatterList.Add(0);
            
            for (int j = 0; j < EachRow[i]; j++)
            {
                if (m_ControlMgr.m_DBMgr.m_slotsDB.F_GetIconIntByIndex(k) == 12 || m_ControlMgr.m_DBMgr.m_slotsDB.F_GetIconIntByIndex(k) == 17)
                {
                    m_bonusList[i]++;
                    m_bonusPos.Add(k);
                }
                if (m_ControlMgr.m_DBMgr.m_slotsDB.F_GetIconIntByIndex(k) == 13)
                {
                    m_scatterList[i]++;
                    m_scatterPos.Add(k);
                }
                k++;
            }
        }
    }

    /// <summary>
    /// Resets per-spin hint state after a spin or free spin ends; the position lists are kept until
    /// the next count.
    /// </summary>
    void CleanAllBounsScatterValue()
    {
        m_ifStartBounsScatterEvent = false;
        m_ifStartBounsEvent = false;

        m_bonusList.Clear();
        m_scatterList.Clear();


        m_bounsGOing = 0;
        m_scatterGOing = 0;
        m_scatterNumGOing = 0;
    }


    #endregion


    #region 转轮生成方式

    /// <summary>
    /// Sets the reel layout for SlotType, passes the same type to the reward config, and builds one
    /// row image per reel in its resting position. Layout 3 gives reels of 3, 4, 5, 4 and 3 icons;
    /// the others give five equal reels.
    /// </summary>
    void initAllRow()
    {
        switch (SlotType)
        {
            case 0:
                RowCount = 5;
                IconInRowCount = 3;
                m_RowPexW = 184;
                EachRow.Clear();
                EachRow.Add(3);
                EachRow.Add(3);
                EachRow.Add(3);
                EachRow.Add(3);
                EachRow.Add(3);
                break;
            case 1:
                RowCount = 5;
                IconInRowCount = 4;
                m_RowPexW = 138;
                EachRow.Clear();
                EachRow.Add(4);
                EachRow.Add(4);
                EachRow.Add(4);
                EachRow.Add(4);
                EachRow.Add(4);
                break;
            case 2:
                RowCount = 5;
                IconInRowCount = 5;
                m_RowPexW = 110;
                EachRow.Clear();
                EachRow.Add(5);
                EachRow.Add(5);
                EachRow.Add(5);
                EachRow.Add(5);
                EachRow.Add(5);
                break;
            case 3:
                RowCount = 5;
                IconInRowCount = 5;
                m_RowPexW = 110;
                EachRow.Clear();
                EachRow.Add(3);
                EachRow.Add(4);
                EachRow.Add(5);
                EachRow.Add(4);
                EachRow.Add(3);
                break;
            case 4:
                RowCount = 5;
                IconInRowCount = 3;
                m_RowPexW = 184;
                EachRow.Clear();
                EachRow.Add(3);
                EachRow.Add(3);
                EachRow.Add(3);
                EachRow.Add(3);
                EachRow.Add(3);
                break;
        }

        m_ControlMgr.m_DBMgr.m_RewardConfig.F_InitIconPos(SlotType);

        for (int i = 0; i < RowCount; i++)
        {
            CreateRowImg(RowLists[i], i, true);
        }
        //开启一次转即结束
        m_IfFirst = true;
    }

    //创建转轮图片
    void CreateRowImg(Transform PanelObj, int rowNum, bool isFirst = false)
    {
        // Resting images are centred at y = -step * (n - 1) / 2, so 3 icons at step 184 gives
        // -184. Other images start above the reel at step * (3n + 1) / 2, so 3 icons at 184 gives
        // 920 and 5 icons at 110 gives 880.
        float _pos = 0f;
        if (!isFirst)
        {
            _pos = m_RowPexW * ((3 * EachRow[rowNum] + 1) / 2f);
        }
        else
        {
            _pos = -m_RowPexW * ((EachRow[rowNum] - 1) / 2f);
        }

        // Each image gets this object as recvObj, along with its reel, the layout type and its
        // start y.
        GameObject _rowImgObj = Instantiate(RowImgPreObj);
        _rowImgObj.name = "rowImg_" + rowNum;
        _rowImgObj.transform.parent = PanelObj;
        _rowImgObj.transform.localPosition = new Vector3(0, _pos, -1);
        _rowImgObj.transform.localScale = new Vector3(1f, 1f, 1f);
        Slots_RowPre _rowImgScr = _rowImgObj.GetComponent<Slots_RowPre>();
        if (_rowImgScr != null)
        {
            _rowImgScr.recvObj = gameObject;
            _rowImgScr.F_InitImg(rowNum, isFirst, SlotType, _pos);
        }
        else
        {
            Debug.LogError("创建单行图标元素时无法找到指定脚本！");
        }
    }

    //开始整体转动
    void StartRun()
    {
        // Reads the respin state when the spin starts; Update then starts the reels one per
        // m_DelayTime.
        m_SpinIsRespin = m_ControlMgr.m_DBMgr.m_slotsDB.V_RespinNum != -1;
        m_IfWait = true;
    }

    //开始行转动
    void StartRollRow()
    {
        // Starts the reel that m_StartRow points at; the callers advance m_StartRow.
        RunRowImg(RowLists[m_StartRow]);
    }

    //行图片转动 
    void RunRowImg(Transform PanelObj)
    {
        Slots_RowPre[] RowPreLists = PanelObj.GetComponentsInChildren<Slots_RowPre>();
        for (int i = 0; i < RowPreLists.Length; i++)
        {
            // During free spins with V_NoviceTips at 1, row objects get F_RunOut(true); otherwise
            // the default form.
            if (m_ControlMgr.m_DBMgr.m_slotsDB.V_FreeSpinNum > 0 && m_ControlMgr.m_DBMgr.m_SettingDB.V_NoviceTips == 1)
            {
                RowPreLists[i].F_RunOut(true);
            }
            else
            {
                RowPreLists[i].F_RunOut();
            }
        }
       
    }
    #endregion

    #region clone相关

    /// <summary>
    /// Places a clone over reel index at the reel's local position. The last reel's clone gets
    /// offset -184 and the reel before it; any other reel's clone gets 184 and the reel after it,
    /// with the icon from V_ChangeIcon[index]. The offset stays 184 whatever the layout's step.
    /// </summary>
    void CreateClone(int index)
    {
        GameObject cloneObj = Instantiate(SlotClone);
        cloneObj.name = "Clone_" + index;
        cloneObj.transform.parent = transform;
        cloneObj.transform.localScale = new Vector3(1f, 1f, 1f);
        if (index == RowCount - 1)
        {
            cloneObj.transform.localPosition = RowLists[index].localPosition;
            Slots_Clone cloneScr = cloneObj.GetComponent<Slots_Clone>();
            if (cloneScr != null)
            {
                cloneScr.F_Init(-184f, m_ControlMgr.m_DBMgr.m_slotsDB.V_ChangeIcon[index].ToString(), index - 1);
                m_CloneScr.Add(cloneScr);
            }
        }
        else
        {
            cloneObj.transform.localPosition = RowLists[index].localPosition;
            Slots_Clone cloneScr = cloneObj.GetComponent<Slots_Clone>();
            if (cloneScr != null)
            {
                cloneScr.F_Init(184f, m_ControlMgr.m_DBMgr.m_slotsDB.V_ChangeIcon[index].ToString(), index + 1);
                m_CloneScr.Add(cloneScr);
            }
        }
    }

    /// <summary>
    /// Destroys the game object of each clone created this spin.
    /// </summary>
    void CleanAllCloneObj()
    {
        foreach (Slots_Clone clone in m_CloneScr)
        {
            Destroy(clone.gameObject);
        }
        m_CloneScr.Clear();
    }
    #endregion

    #region 停止转轮逻辑

    /// <summary>
    /// Stops reel m_RecvCount after arranging the clone, speed-up and flash effects tied to it;
    /// once m_RecvCount reaches RowCount it runs the end-of-reels clone clean-up instead.
    /// </summary>
    void StopRollRow()
    {
        #region clone
        if (m_RecvCount < RowCount)
        {
            // After SpinStop, each remaining reel gets the fast type 3 stop and none of the
            // effects below.
            if (m_IfSpinStop)
            {
                StopRowRun(RowLists[m_RecvCount], 3);
                return;
            }
            // A clone entry for this reel delays its stop and uses m_CloneHide to place the
            // overlay when the reel finishes; on the last reel the clone handler also takes over
            // the spin end.
            if (m_ControlMgr.m_DBMgr.m_slotsDB.V_Clone != string.Empty && m_ControlMgr.m_DBMgr.m_slotsDB.V_ChangeIcon.ContainsKey(m_RecvCount))
            {
                m_CloneDelayStop = true;
                if (m_RecvCount == RowCount - 1)
                {
                    m_Clone5To4 = true;
                }
                m_CloneHide = m_RecvCount + 1;
            }
            #endregion
            #region 关闭scatter动画
            // SpeedUpReelJiaSuRow holds reel indices as strings. When it lists this reel, the stop
            // carries the hint and the animation starts on each SpeedUpReelShanRow reel below this
            // one; otherwise the hint is off.
            if (m_ControlMgr.m_DBMgr.m_slotsDB.SpeedUpReelJiaSuRow.Count > 0)
            {
                if (m_ControlMgr.m_DBMgr.m_slotsDB.SpeedUpReelJiaSuRow.Contains(m_RecvCount.ToString()))
                {
                    m_ifStartBounsScatterEvent = true;

                    for (int i = 0; i < m_ControlMgr.m_DBMgr.m_slotsDB.SpeedUpReelShanRow.Count; i++)
                    {
                        if (int.Parse(m_ControlMgr.m_DBMgr.m_slotsDB.SpeedUpReelShanRow[i]) < m_RecvCount)
                        {
                            CreateFreeSpinAniObj(int.Parse(m_ControlMgr.m_DBMgr.m_slotsDB.SpeedUpReelShanRow[i]), false);
                        }
                    }
                }
                else
                {
                    m_ifStartBounsScatterEvent = false;
                }
            }
            else
            {
                m_ifStartBounsScatterEvent = false;
            }

            #endregion

            #region 每行一闪
            // Flashes the SpeedUpReel positions lying on the reel stopped just before this one,
            // with k as that reel's first flat index. With every reel at 3 icons and m_RecvCount
            // 2, k is 3 and position 4 fires because 4 - 3 < 3.
            if (m_RecvCount != 0 && m_ControlMgr.m_DBMgr.m_slotsDB.SpeedUpReelShan.Count > 0)
            {
                int k = 0;
                for (int i = 0; i < m_RecvCount - 1; i++)
                {
                    k += EachRow[i];
                }

                for (int i = 0; i < m_ControlMgr.m_DBMgr.m_slotsDB.SpeedUpReelShan.Count; i++)
                {

                    if (int.Parse(m_ControlMgr.m_DBMgr.m_slotsDB.SpeedUpReelShan[i]) - k < EachRow[m_RecvCount - 1])
                    {

                        CreateFirstFreeSpinAniObj(int.Parse(m_ControlMgr.m_DBMgr.m_slotsDB.SpeedUpReelShan[i]));
                        // Overwriting the entry with 100 keeps it from firing again, since 100 - k
                        // stays above every reel size in these layouts.
                        m_ControlMgr.m_DBMgr.m_slotsDB.SpeedUpReelShan[i] = "100";
                        StopRowRunSound(RowLists[m_RecvCount - 1], 1);
                    }
                }
            }
            #endregion


            StopRowRun(RowLists[m_RecvCount], 1);


        }
        else
        {


            #region clone
            // Past the last reel: with clones in play, hidden icons come back and overlays are
            // cleared after a delay. On a fast stop with a clone on reel 4, the clone event is
            // raised here, since that reel's clone path was skipped.
            if (m_ControlMgr.m_DBMgr.m_slotsDB.V_Clone != string.Empty && m_ControlMgr.m_DBMgr.m_slotsDB.V_ChangeIcon.Count > 0)
            {
                m_CloneHide = 0;
                m_CleanAllCloneObjDelay = true;
                ShowIcon();
                if (m_IfSpinStop && m_ControlMgr.m_DBMgr.m_slotsDB.V_ChangeIcon.ContainsKey(4))
                {
                    m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.IconStopChangeClone, m_ControlMgr.m_DBMgr.m_slotsDB.V_ChangeIcon[4].ToString());
                }
            }
            #endregion
            // A fast stop ends here, clearing the flag for the next spin.
            if (m_IfSpinStop)
            {
                m_IfSpinStop = false;
                return;
            }
        }
    }

    /// <summary>
    /// Adds reel index to the running counters. A reel with any bonus icon adds 1 to m_bounsGOing
    /// unless V_NoBonusSpeed is set. Scatter adds the reel's full count when V_SpeedScattarNum is
    /// not "0", otherwise 1 per reel with any scatter. Indices past the lists are ignored.
    /// </summary>
    void EveryRowBonusScatterCount(int index)
    {
        if (m_ControlMgr.m_DBMgr.m_slotsDB.V_NoBonusSpeed != string.Empty)
        {

        }
        else if (m_bonusList.Count > index)
        {
            if (m_bonusList[index] > 0)
            {
                m_bounsGOing++;
            }
        }

        if (m_scatterList.Count > index)
        {
            if (m_ControlMgr.m_DBMgr.m_slotsDB.V_SpeedScattarNum != "0")
            {
                m_scatterNumGOing += m_scatterList[index];
            }
            else
            {
                if (m_scatterList[index] > 0)
                {
                    m_scatterGOing++;
                }
            }
        }
    }

    /// <summary>
    /// Applies the clone's final icon id to every row object on the last reel.
    /// </summary>
    void StopCloneRun()
    {
        Slots_RowPre[] RowPreLists = RowLists[RowCount - 1].GetComponentsInChildren<Slots_RowPre>();
        for (int i = 0; i < RowPreLists.Length; i++)
        {
            RowPreLists[i].F_RealEndChangeIcon(m_CloneChangeIconID);
        }
    }

    //停止行转动
    void StopRowRun(Transform PanelObj, int Type, bool ifDelay = false)
    {
        // Type 0 is the plain stop and type 3 the fast stop after SpinStop; any other type goes
        // through the clone and hint handling below, where ifDelay changes only the third
        // F_RecvEnd argument.
        Slots_RowPre[] RowPreLists = PanelObj.GetComponentsInChildren<Slots_RowPre>();
        if (Type == 0)
        {
            for (int i = 0; i < RowPreLists.Length; i++)
            {
                RowPreLists[i].F_RecvEnd();
            }
        }
        else if (Type == 3)
        {
            for (int i = 0; i < RowPreLists.Length; i++)
            {
                RowPreLists[i].F_RecvEnd(false, true, false, false);
            }

        }
        else
        {
            for (int i = 0; i < RowPreLists.Length; i++)
            {
                #region clone
                // The clone flags are one-shot: the first row object clears them, so later objects
                // in the same panel take the normal path. A delayed stop still falls through to a
                // normal stop, while m_AfterClone replaces it with plain F_RecvEnd.
                if (m_CloneDelayStop)
                {
                    m_CloneDelayStop = false;
                    RowPreLists[i].F_RecvEndDelay();
                }
                if (m_CloneChangeIcon)
                {
                    m_CloneChangeIcon = false;
                    RowPreLists[i].F_EndChangeIcon(m_CloneChangeIconID);
                }
                if (m_AfterClone)
                {
                    m_AfterClone = false;
                    RowPreLists[i].F_RecvEnd();
                }
                else
                    #endregion
                    if (Type == 2)
                {
                    RowPreLists[i].F_RecvEnd(true);
                }
                else
                {
                    #region 提示状态统计
                    // A non-empty runRowName turns the hint off for panels it names and on for
                    // every other panel, overriding what StopRollRow set.
                    if (m_ControlMgr.m_DBMgr.m_slotsDB.V_NowMission.runRowName.Count > 0)
                    {
                        if (m_ControlMgr.m_DBMgr.m_slotsDB.V_NowMission.runRowName.Contains(PanelObj.name))
                        {
                            m_ifStartBounsScatterEvent = false;
                        }
                        else
                        {
                            m_ifStartBounsScatterEvent = true;
                        }
                    }


                    #endregion
                    #region Scatter每行不同声效
                    // In wild free spin, a reel with no scatter zeroes the scatter list and sets
                    // StopBounsScatterEvent, so the next reel stops without the hint. The reel
                    // comes from the panel name: a name ending in _3 reads m_scatterList[2], which
                    // must already be filled for this result.
                    if (m_ControlMgr.m_DBMgr.m_slotsDB.V_WildFreeSpin)
                    {
                        if (StopBounsScatterEvent)
                        {
                            m_ifStartBounsScatterEvent = false;
                            CleanAllScatterSpeedUpObj();
                        }

                        if (m_scatterList[int.Parse(PanelObj.name.Split('_')[1]) - 1] == 0)
                        {
                            m_scatterList.Clear();

                            m_scatterList.Add(0);
                            m_scatterList.Add(0);
                            m_scatterList.Add(0);
                            m_scatterList.Add(0);
                            m_scatterList.Add(0);

                            StopBounsScatterEvent = true;
                        }

                    }
                    #endregion


                    if (ifDelay)
                    {
                        RowPreLists[i].F_RecvEnd(m_ifStartBounsScatterEvent, false, true, true);
                    }
                    else
                    {
                        RowPreLists[i].F_RecvEnd(m_ifStartBounsScatterEvent, false, false, true);
                    }
                }
            }
        }

    }

    /// <summary>
    /// Passes a speed-sound type to every row object on one reel; StopRollRow uses type 1 on the
    /// reel whose positions just flashed.
    /// </summary>
    void StopRowRunSound(Transform PanelObj, int type = 0)
    {
        Slots_RowPre[] RowPreLists = PanelObj.GetComponentsInChildren<Slots_RowPre>();
        for (int i = 0; i < RowPreLists.Length; i++)
        {
            RowPreLists[i].F_ChangeSpeedSound(type);
        }
    }

    #endregion

    #region 根本逻辑
    /// <summary>
    /// Builds a new row image for reel rowNum at the start position above the reel rather than the
    /// resting one.
    /// </summary>
    void RowLevelOutEnd(int rowNum)
    {
        CreateRowImg(RowLists[rowNum], rowNum);
    }
    #endregion


    #region 缩放效果

    /// <summary>
    /// Stops every per-reel speed-up animation without destroying the objects.
    /// </summary>
    public void F_DesSpeedUpAnim()
    {
        CleanAllSpeedUpObj();

    }
    #endregion

    #region 动画节点
    /// <summary>
    /// Starts the speed-up animation that Start created for reel rowNum.
    /// </summary>
    void CreateFreeSpinAniObj(int rowNum, bool ifScatter = false)
    {
        ScatterspeedUpList[rowNum].F_StartAnim();
    }
    /// <summary>
    /// Creates reel rowNum's speed-up animation under this object and appends it, so list index
    /// matches reel number when Start calls this in order; a missing component is logged and null
    /// is appended.
    /// </summary>
    void CreateFreeSpinAniObjFirst(int rowNum)
    {
        GameObject _cirObj = Instantiate(speedUpAnim_pre);
        _cirObj.name = "speedUpLine" + rowNum;
        _cirObj.transform.parent = transform;
        _cirObj.transform.localPosition = new Vector3(0, 0, 0);
        _cirObj.transform.localScale = new Vector3(1f, 1f, 1f);
        SpeedUpAnim_pre _cirLight = _cirObj.GetComponent<SpeedUpAnim_pre>();
        if (_cirLight != null)
        {
            _cirLight.F_Init(rowNum);
        }
        else
        {
            Debug.LogError("没有找到FreeSpinAni动画");
        }
        ScatterspeedUpList.Add(_cirLight);  
    }

    /// <summary>
    /// Creates a speed-up animation at z -10 and files it by type: 0, 1, or any other value in the
    /// third list.
    /// </summary>
    void CreateFirstFreeSpinAniObjFirst(int type = 0)
    {
        GameObject _speedObj = Instantiate(FirstSpeedUpAnim_pre);
        _speedObj.name = "speedUp";
        _speedObj.transform.parent = transform;
        _speedObj.transform.localPosition = new Vector3(0, 0, -10);
        _speedObj.transform.localScale = new Vector3(1f, 1f, 1f);
        firstSpeedUpAnim_pre _speedAnim = _speedObj.GetComponent<firstSpeedUpAnim_pre>();
        if (_speedAnim != null)
        {
            _speedAnim.F_Init(type);
        }
        else
        {
            Debug.LogError("没有找到FreeSpinAni动画");
        }
        if (type == 0)
        {
            FirstSpeedUpAnimList.Add(_speedAnim);
        }
        else if (type == 1)
        {
            FirstSpeedUpAnimList2.Add(_speedAnim);
        }
        else
        {
            FirstSpeedUpAnimList3.Add(_speedAnim);
        }
    }
    /// <summary>
    /// Creates and starts a one-off animation for flat position pos; it is not stored in any list,
    /// so the clean-up methods do not reach it.
    /// </summary>
    void CreateFirstFreeSpinAniObj(int pos)
    {
        GameObject _speedObj = Instantiate(FirstSpeedUpAnim_pre);
        _speedObj.name = "speedUp" + pos;
        _speedObj.transform.parent = transform;
        _speedObj.transform.localPosition = new Vector3(0, 0, -10);
        _speedObj.transform.localScale = new Vector3(1f, 1f, 1f);
        firstSpeedUpAnim_pre _speedAnim = _speedObj.GetComponent<firstSpeedUpAnim_pre>();
        if (_speedAnim != null)
        {
            _speedAnim.F_Init(pos);
            _speedAnim.StartAnim(pos);
        }
    }

    /// <summary>
    /// Stops every reel's speed-up animation without destroying it, the same effect as
    /// CleanAllSpeedUpObj.
    /// </summary>
    void CleanAllScatterSpeedUpObj()
    {
        if (ScatterspeedUpList.Count > 0)
        {
            for (int i = 0; i < ScatterspeedUpList.Count; i++)
            {
                ScatterspeedUpList[i].F_StopAnim();
            }
        }
    }

    void CleanAllSpeedUpObj()
    {
        if (ScatterspeedUpList.Count > 0)
        {
            for (int i = 0; i < ScatterspeedUpList.Count; i++)
            {
                ScatterspeedUpList[i].F_StopAnim();
            }
        }
    }
    #endregion

    /// <summary>
    /// Hands the stop phase to Update, which begins it once all reels have started and
    /// m_DelaySpinTime has passed.
    /// </summary>
    void StopRowRunCommon()
    {
        m_DelaySpinResult = true;
    }
    /// <summary>
    /// Stops every reel at once with the plain type 0 stop; used when a shortfall arrives while the
    /// reels spin.
    /// </summary>
    void StopAllRowRun()
    {
        for (int i = 0; i < RowLists.Length; i++)
        {
            StopRowRun(RowLists[i], 0);
        }
    }

    /// <summary>
    /// Counts a reel as finished, places any clone waiting on it, and ends the spin once
    /// m_RecvCount and m_StopRowNum both reach RowCount. Finished reels are ignored while
    /// m_IsSendEndMsg is set.
    /// </summary>
    void RowInEnd(int rowNum)
    {

        if (m_IsSendEndMsg)
        {
            return;
        }
        m_StopRowNum++;
        // Hidden icons are flat indices 3 * reel to 3 * reel + 2, so reel 2 hides 6, 7 and 8; this
        // lines up with the reel only in three-icon layouts.
        if (m_CloneHide == 1 + rowNum && m_CloneHide != 0)
        {
            if (m_CloneHide == 1)
            {
                CreateClone(0);
                HideIconSpec(0);
                HideIconSpec(1);
                HideIconSpec(2);
            }

            else if (m_CloneHide == 2)
            {
                CreateClone(1);
                HideIconSpec(3);
                HideIconSpec(4);
                HideIconSpec(5);
            }

            else if (m_CloneHide == 3)
            {
                // On reel 2 with V_SpeedFiveSoundName set, the hint is switched off and, if
                // m_ifStartScatterEvent is set, the scatter animations stop before the clone
                // appears.
                if (m_ControlMgr.m_DBMgr.m_slotsDB.V_SpeedFiveSoundName != string.Empty)
                {
                    m_ifStartBounsScatterEvent = false;
                    if (m_ifStartScatterEvent)
                    {
                        CleanAllScatterSpeedUpObj();
                    }
                }

                CreateClone(2);
                HideIconSpec(6);
                HideIconSpec(7);
                HideIconSpec(8);
            }

            else if (m_CloneHide == 4)
            {
                CreateClone(3);
                HideIconSpec(9);
                HideIconSpec(10);
                HideIconSpec(11);
            }

            else if (m_CloneHide == 5)
            {
                CreateClone(4);
                HideIconSpec(12);
                HideIconSpec(13);
                HideIconSpec(14);
            }

            m_CloneHide = 0;
        }

        // Both branches end the spin the same way, so only the two counters decide; rowNum does
        // not change the outcome.
        if (m_RecvCount >= RowCount && rowNum == RowCount - 1 && m_StopRowNum >= RowCount)
        {
            IsSendEndMsg();
            m_StopRowNum = 0;
        }
        else if (m_RecvCount >= RowCount && m_StopRowNum >= RowCount)
        {
            IsSendEndMsg();
            m_StopRowNum = 0;
        }
    }

    /// <summary>
    /// Advances the stop chain to the next reel, then stops it or skips it if it never spun; after
    /// a shortfall result it only counts. It returns at once when m_RecvCount already exceeds
    /// RowLists.Length.
    /// </summary>
    void RowStartEnd()
    {
        if (m_RecvCount > RowLists.Length)
        {
            return;
        }
        m_RecvCount++;
        if (!m_IsMoneyNotSpin)
        {
            // Layout 4 stops reels 1 to 3 together and moves m_RecvCount from 1 to 3; stopping
            // reel 4 waits for the next call.
            if (SlotType == 4 && m_RecvCount == 1)
            {
                for (int i = 0; i < 3; i++)
                {
                    StopRowRun(RowLists[1 + i], 1);
                }

                m_RecvCount++;
                m_RecvCount++;
            }
            else if (m_RecvCount < RowLists.Length && RowPassStart[m_RecvCount])
            {
                // The next reel never spun, so it counts as stopped and the chain passes it at
                // once; consecutive skipped reels are passed by recursion.
                m_StopRowNum++;
                RowStartEnd();
            }
            else if (m_RecvCount == RowLists.Length && RowPassStart[m_RecvCount - 1])
            {
                // Reached when the last reel was skipped; if every reel was skipped, the spin ends
                // here instead of waiting for a finished reel.
                bool anyRowStarted = false;
                for (int i = 0; i < RowPassStart.Count; i++)
                {
                    if (!RowPassStart[i])
                    {
                        anyRowStarted = true;
                        break;
                    }
                }
                m_StopRowNum++;

                if (!anyRowStarted)
                {
                    IsSendEndMsg();
                    m_StopRowNum = 0;
                }
            }
            else
            {
                // Normal case: stop reel m_RecvCount, or run the end-of-reels step once it has
                // reached RowCount.
                StopRollRow();
            }
        }
    }

    #region 重置转轮参数
    /// <summary>
    /// Asks every row object on every reel to refresh its icons.
    /// </summary>
    public void F_RefrushAllIcon()
    {
        for (int i = 0; i < RowLists.Length; i++)
        {
            RefrushIcon(RowLists[i]);
        }
    }

    //刷新转轮图片
    void RefrushIcon(Transform PanelObj)
    {
        Slots_RowPre[] RowPreLists = PanelObj.GetComponentsInChildren<Slots_RowPre>();
        for (int i = 0; i < RowPreLists.Length; i++)
        {
            RowPreLists[i].F_RefrushIcon();
        }
    }
    #endregion


    #region 改变转轮显示
    /// <summary>
    /// Hides one icon by flat index through the Spec variant, which RowInEnd uses under clone
    /// overlays.
    /// </summary>
    void HideIconSpec(int IconIndex)
    {
        int _rowIconIndex = 0;
        //获取到指定行
        Transform rowObj = GetRowBySlotsIconIndex(IconIndex, out _rowIconIndex);
        SetSlotsIconStateSpec(rowObj, _rowIconIndex);
    }
    void HideIcon(int IconIndex)
    {
        int _rowIconIndex = 0;
        //获取到指定行
        Transform rowObj = GetRowBySlotsIconIndex(IconIndex, out _rowIconIndex);
        SetSlotsIconState(rowObj, _rowIconIndex);
    }
    void ChangeIcon(int IconIndex, int Result)
    {
        int _rowIconIndex = 0;
        //获取到指定行
        Transform rowObj = GetRowBySlotsIconIndex(IconIndex, out _rowIconIndex);
        ChangeSlotsIconPic(rowObj, _rowIconIndex, Result);
    }

    void PropWildAnim(int TimesIndex, int IconIndex)
    {
        int _rowIconIndex = 0;
        //获取到指定行
        Transform rowObj = GetRowBySlotsIconIndex(IconIndex, out _rowIconIndex);
        StartPropWildAnim(rowObj, _rowIconIndex, TimesIndex);
    }

    void ChangeIconAlpha(int IconIndex, int Result)
    {
        int _rowIconIndex = 0;
        //获取到指定行
        Transform rowObj = GetRowBySlotsIconIndex(IconIndex, out _rowIconIndex);
        ChangeSlotsIconPicAlpha(rowObj, _rowIconIndex, Result);
    }

    void ShowIcon()
    {
        ShowAllRowIcon();
    }

    /// <summary>
    /// -1 tells SetSlotsIconState to show hidden icons rather than hide one.
    /// </summary>
    public void ShowAllRowIcon()
    {
        for (int i = 0; i < RowLists.Length; i++)
        {
            SetSlotsIconState(RowLists[i], -1);
        }
    }

    /// <summary>
    /// -1 shows every hidden icon; any other value is the icon's index within the reel.
    /// </summary>
    void SetSlotsIconStateSpec(Transform PanelObj, int IconIndex)
    {
        Slots_RowPre[] RowPreLists = PanelObj.GetComponentsInChildren<Slots_RowPre>();
        for (int i = 0; i < RowPreLists.Length; i++)
        {
            if (IconIndex != -1)
            {
                RowPreLists[i].F_HideIconByIndexSpec(IconIndex);
            }
            else
            {   
                RowPreLists[i].F_ShowHideIcon();
            }
        }
    }

    void SetSlotsIconState(Transform PanelObj, int IconIndex)
    {
        Slots_RowPre[] RowPreLists = PanelObj.GetComponentsInChildren<Slots_RowPre>();
        for (int i = 0; i < RowPreLists.Length; i++)
        {
            if (IconIndex != -1)
            {
                RowPreLists[i].F_HideIconByIndex(IconIndex);
            }
            else
            {
                RowPreLists[i].F_ShowHideIcon();
            }
        }
    }

    /// <summary>
    /// An index of -1 changes nothing here, and the same holds for the two methods below.
    /// </summary>
    void ChangeSlotsIconPic(Transform PanelObj, int IconIndex, int Result)
    {
        Slots_RowPre[] RowPreLists = PanelObj.GetComponentsInChildren<Slots_RowPre>();
        for (int i = 0; i < RowPreLists.Length; i++)
        {
            if (IconIndex != -1)
            {
                RowPreLists[i].F_ChangeIconPicByIndex(IconIndex, Result);
            }
            else
            {

            }
        }
    }

    void StartPropWildAnim(Transform PanelObj, int IconIndex, int Result)
    {
        Slots_RowPre[] RowPreLists = PanelObj.GetComponentsInChildren<Slots_RowPre>();
        for (int i = 0; i < RowPreLists.Length; i++)
        {
            if (IconIndex != -1)
            {
                RowPreLists[i].F_StartPropWildAnim(IconIndex, Result);
            }
            else
            {

            }
        }
    }

    void ChangeSlotsIconPicAlpha(Transform PanelObj, int IconIndex, int Result)
    {
        Slots_RowPre[] RowPreLists = PanelObj.GetComponentsInChildren<Slots_RowPre>();
        for (int i = 0; i < RowPreLists.Length; i++)
        {
            if (IconIndex != -1)
            {
                RowPreLists[i].F_ChangeIconPicByIndexAlpha(IconIndex, Result);
            }
            else
            {

            }
        }
    }

    /// <summary>
    /// Converts a flat icon index into a reel panel and an index within it by running totals of
    /// EachRow. With EachRow 3, 4, 5, 4, 3, index 9 passes totals 3 and 7 and falls under 12, so it
    /// maps to reel 2 at 9 - 7 = 2. An index past the last reel maps to reel 0 and keeps its value.
    /// </summary>
    Transform GetRowBySlotsIconIndex(int iconIndex, out int rowIconIndex)
    {
        int _allEachIcon = 0;

        for (int i = 0; i < RowCount; i++)
        {
            _allEachIcon += EachRow[i];
            if (iconIndex < _allEachIcon)
            {
                rowIconIndex = iconIndex - (_allEachIcon - EachRow[i]);
                return RowLists[i];
            }

        }
        rowIconIndex = iconIndex;

        return RowLists[0];
    }
    #endregion
    #region 声效处理

    /// <summary>
    /// Loads the clip named by the slots database from the mission's pack; Start calls this and the
    /// next method only when the matching name is set.
    /// </summary>
    void InitLockWildSoundEff()
    {
        string missionName = m_ControlMgr.m_DBMgr.m_slotsDB.V_NowMission.name;

        m_LockWildAudio = m_ControlMgr.m_ResHelper.F_GetAudioClipInResPack(missionName, m_ControlMgr.m_DBMgr.m_slotsDB.V_LockWildSound);
    }

    void InitFreeSpinWildSoundEff()
    {
        string missionName = m_ControlMgr.m_DBMgr.m_slotsDB.V_NowMission.name;

        m_FreeSpinWildAudio = m_ControlMgr.m_ResHelper.F_GetAudioClipInResPack(missionName, m_ControlMgr.m_DBMgr.m_slotsDB.V_FreespinWildSound);
    }

    /// <summary>
    /// Plays once, and only when the effect setting is non-zero.
    /// </summary>
    public void PlayLockWildEff()
    {
        if (m_ControlMgr.m_DBMgr.m_SettingDB.V_Effect != 0)
        {
            m_ControlMgr.m_SoundMgr.F_PlayNewAudioClip(m_LockWildAudio, false);
        }
    }

    public void PlayFreeSpinWildEff()
    {
        if (m_ControlMgr.m_DBMgr.m_SettingDB.V_Effect != 0)
        {
            m_ControlMgr.m_SoundMgr.F_PlayNewAudioClip(m_FreeSpinWildAudio, false);
        }
    }

    /// <summary>
    /// Uses the mission's SpcSpeedUp clip when its pack has one, otherwise SpeedSoundDelayDef; when
    /// the clip is found, the lookup runs twice.
    /// </summary>
    void initSoundEff()
    {
        string missionName = m_ControlMgr.m_DBMgr.m_slotsDB.V_NowMission.name;


        if (m_ControlMgr.m_ResHelper.F_GetAudioClipInResPack(missionName, "SpcSpeedUp"))
        {
            m_BonusScatterDelayAudio = m_ControlMgr.m_ResHelper.F_GetAudioClipInResPack(missionName, "SpcSpeedUp");
        }
        else
        {
            m_BonusScatterDelayAudio = SpeedSoundDelayDef;
        }
    }
    /// <summary>
    /// Starts the clip looping; if it is already playing, the kept source is stopped first so that
    /// a single copy loops.
    /// </summary>
    public void PlayBonusScatterEff()
    {
        if (m_ControlMgr.m_DBMgr.m_SettingDB.V_Effect != 0)
        {
            if (!m_ControlMgr.m_SoundMgr.F_IsPlayingSoundEff(m_BonusScatterDelayAudio))
            {
                m_BonusScatterDelaySource = m_ControlMgr.m_SoundMgr.F_PlayNewAudioClip(m_BonusScatterDelayAudio, true);
            }
            else
            {
                if (m_BonusScatterDelaySource)
                    m_BonusScatterDelaySource.Stop();
                m_BonusScatterDelaySource = m_ControlMgr.m_SoundMgr.F_PlayNewAudioClip(m_BonusScatterDelayAudio, true);
            }
        }
    }
    /// <summary>
    /// Stops the looping clip through its kept source; skipped when the effect setting is 0.
    /// </summary>
    public void StopBonusScatterEff()
    {
        if (m_ControlMgr.m_DBMgr.m_SettingDB.V_Effect != 0)
        {
            if (m_BonusScatterDelaySource)
            {
                m_BonusScatterDelaySource.Stop();
            }
        }
    }



    /// <summary>
    /// Picks the two stop clips, SpcStopSca and SpcStopBon, from the mission's pack, each falling
    /// back to its default field.
    /// </summary>
    void initNewSpeedSoundEff()
    {
        string missionName = m_ControlMgr.m_DBMgr.m_slotsDB.V_NowMission.name;


        if (m_ControlMgr.m_ResHelper.F_GetAudioClipInResPack(missionName, "SpcStopSca"))
        {
            m_NewSpeedAudio = m_ControlMgr.m_ResHelper.F_GetAudioClipInResPack(missionName, "SpcStopSca");
        }
        else
        {
            m_NewSpeedAudio = SpeedSoundStopDef;
        }

        if (m_ControlMgr.m_ResHelper.F_GetAudioClipInResPack(missionName, "SpcStopBon"))
        {
            m_NewSpeedAudioB = m_ControlMgr.m_ResHelper.F_GetAudioClipInResPack(missionName, "SpcStopBon");
        }
        else
        {
            m_NewSpeedAudioB = SpeedSoundStopDefB;
        }

    }
    /// <summary>
    /// Type 0 plays the first stop clip and any other type the second. If that clip is already
    /// playing, the kept source is stopped before the replay.
    /// </summary>
    public void PlayNewSpeedEff(int SpeedType)
    {
        if (SpeedType == 0)
        {
            if (m_ControlMgr.m_DBMgr.m_SettingDB.V_Effect != 0)
            {
                if (!m_ControlMgr.m_SoundMgr.F_IsPlayingSoundEff(m_NewSpeedAudio))
                {
                    m_NewSpeedSource = m_ControlMgr.m_SoundMgr.F_PlayNewAudioClip(m_NewSpeedAudio, false);
                }
                else
                {
                    if (m_NewSpeedSource)
                        m_NewSpeedSource.Stop();
                    m_NewSpeedSource = m_ControlMgr.m_SoundMgr.F_PlayNewAudioClip(m_NewSpeedAudio, false);
                }
            }

        }
        else
        {
            if (m_ControlMgr.m_DBMgr.m_SettingDB.V_Effect != 0)
            {
                if (!m_ControlMgr.m_SoundMgr.F_IsPlayingSoundEff(m_NewSpeedAudioB))
                {
                    m_NewSpeedSourceB = m_ControlMgr.m_SoundMgr.F_PlayNewAudioClip(m_NewSpeedAudioB, false);
                }
                else
                {
                    if (m_NewSpeedSourceB)
                        m_NewSpeedSourceB.Stop();
                    m_NewSpeedSourceB = m_ControlMgr.m_SoundMgr.F_PlayNewAudioClip(m_NewSpeedAudioB, false);
                }
            }
        }
    }


    #endregion
}
