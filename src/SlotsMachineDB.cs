/*
 * Holds the per-level state of a slot machine: the current mission record, the bet and line count,
 * the spin cost, the win-line lists, and many feature flags, counters and resource names used
 * while spinning. F_InitSlots is the entry point when a level opens. It stores the mission, clears
 * flags with RestAllFalgValue, takes the line count from the mission, picks the bet in
 * CountUseBet, parses the icon list and re-derives the free-spin and mini-game start flags, then
 * runs further setup in a fixed order, with costNeedUseInfo computing the cost as line count times
 * bet. The three free-spin setters write spin totals straight into the stored mission object.
 * Several resets and reads go through m_ControlMgr.m_DBMgr rather than through this instance's own
 * fields.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml;


public partial class SlotsMachineDB : DataBase 
{
    /// <summary>
    /// F_InitSlots assigns this, and the free-spin setters then change its FreeAll, FreeTime and
    /// FreeBonusAll. It stays null until F_InitSlots receives a non-null mission. CountUseBet and
    /// the setters dereference it without a null check, so they must run after a successful
    /// F_InitSlots.
    /// </summary>
    public MissionDB.MissionInfo m_NowMission;

    /// <summary>
    /// This is a read-only accessor that returns m_NowMission. CountUseBet and the free-spin
    /// setters read mission values through m_ControlMgr.m_DBMgr.m_slotsDB.V_NowMission rather than
    /// reading m_NowMission directly.
    /// </summary>
    public MissionDB.MissionInfo V_NowMission { get { return m_NowMission; } }					//老虎机每次Spin的基础数据库

    public float StopSpinTime = 0f;

    /// <summary>
    /// CountUseBet sets this whenever a level is entered. costNeedUseInfo multiplies it by
    /// m_lineNum to get m_cost, so a zero bet makes the cost zero.
    /// </summary>
    public long m_selMult = 0;//当前押注

    public long m_selMultLast = 0;//与m_selMult相同，用来显示，防止手动控制跳动，导致对战配置顺序移除

    /// <summary>
    /// F_InitSlots sets this from the mission's OpenRule, so it always equals m_ruleNum right after
    /// initialisation.
    /// </summary>
    private int m_lineNum = 0;//线数

    private int m_ruleNum = 0;//规则

    private int m_ChangeWildIcon2 = 0;//变成WIld，识别的普通Iion

    private int m_BigRankWildIcon = 0;//变成WIld，识别的普通Iion

    /// <summary>
    /// Only costNeedUseInfo writes this, as m_lineNum times m_selMult. Because m_selMult is a long,
    /// the product is computed in long arithmetic: for example, 25 lines at a bet of 2000 gives
    /// 50000.
    /// </summary>
    private long m_cost = 0;

    /// <summary>
    /// RestAllFalgValue sets this back to 0, so a previous level's last win never carries into a
    /// new one.
    /// </summary>
    private long m_lastWin = 0;

    public int RowSpeed;//每一列的移动速度

    public int RowFreeSpeed;

    public int RowSlowSpeed;

    public int RowUpSpeed;

    public float RowStopDelayTime = 0f;


    /// <summary>
    /// This and m_FreeEndWin are zeroed on every level entry by RestAllFalgValue.
    /// </summary>
    private int m_FreeEndAllNum = 0;//free结束时的free总值

    private long m_FreeEndWin = 0;//free结束时的赢钱总值

    private int m_FreeNewNum = 0;//free刚开始的时候的free总值

    private bool m_InFreeSpin = false;

    private bool m_SpinInFreeSpin = false;

    /// <summary>
    /// RestAllFalgValue puts this back to noReward on level entry.
    /// </summary>
    private EM_RewardStyle m_SlotsResult = EM_RewardStyle.noReward;//最终返回的结果类型

    private bool m_Speconce = false;


    /// <summary>
    /// m_winLine, m_winPoint and m_winNum are cleared together in RestAllFalgValue, along with the
    /// line-string and special-line lists. Every win list therefore starts empty on a new level.
    /// </summary>
    private List<int> m_winLine = new List<int>();//中奖线

    private List<int> m_winPoint = new List<int>();//起始点

    private List<int> m_winNum = new List<int>();//图标数目

    private List<string> m_winLineList = new List<string>();

    /// <summary>
    /// This list is public but is still cleared by RestAllFalgValue, so outside readers see it
    /// empty right after a level starts.
    /// </summary>
    public List<string> m_winLineBonus = new List<string>();

    private List<int> m_speLine = new List<int>();//中奖线

    private List<int> m_spePoint = new List<int>();//次数

    private List<string> m_spePos = new List<string>();//位置

    private bool m_IsNewFreeSpin = false;//高亮显示

    private bool m_IsNewFreeSpin2 = false;

    private bool m_IsSellectFreeSpin = false;//有可选Freespin

    /// <summary>
    /// RestAllFalgValue clears this first, and F_InitSlots then sets it true when the mission still
    /// has free spins (FreeTime &gt; 0). Each of the three free-spin setters also sets it true.
    /// </summary>
    private bool m_IsStartFreeSpin = false;//开启了Freespin

    private bool m_IsEndFreeSpin = false;//Freespin结束

    public List<int> WILDAminSlotsIcon = new List<int>();//自动加wild产生wild动画的索引

    private bool m_IsEndFreeSpin2 = false;

    /// <summary>
    /// This follows the same pattern as m_IsStartFreeSpin: it is cleared by the reset, then set in
    /// F_InitSlots when the mission's MiniGame value is non-zero.
    /// </summary>
    private bool m_IsStartMiniGame = false;//开启了miniGame

    private bool m_IsMaxNumIconShow = false;//wild提示

    private bool m_IsMoneyNotCanSpin = false;

    private bool m_IsChangeWild = false;//变成WIld1
    private bool m_IsChangeWild2 = false;//变成WIld2

    private bool m_IsBigRankWild = false;//Bigrank

    private List<int> m_slotsIcon = new List<int>();//每一列速度控制列表


    private List<string> m_RewardIconList = new List<string>();//获取的奖励图标列表

    private List<int> m_BigIconStartIndex = new List<int>();//大Icon开始的位置

    private List<int> m_BigIconInRow = new List<int>();//大Icon开始的位置

    private List<int> m_ChangeWildIndex = new List<int>();//可变成Wild的Icon开始的列
    private List<int> m_ChangeWildIndex2 = new List<int>();//可变成Wild的Icon开始的列

    private List<int> m_ChangeWildRow = new List<int>();//可变成Wild的Icon的行

    private List<int> m_BigRankWildIndex = new List<int>();//可变成Wild的Icon的行

    public string M_RandomActivityType = string.Empty;

    public bool RandomActivityOnce = true;

    public List<string> NoSpeedUp = new List<string>();

    private XmlDocument m_xmlDoc = new XmlDocument();//XML文件读取

    //icon组合规则
    private List<int> m_iconStyle = new List<int>();

    public Dictionary<int , int> m_AddIconDList = new Dictionary<int , int>();//临界值数据

    //填充列表数据
    private List<int> m_SlotsIconNumLow = new List<int>();

    private List<int> m_SlotsIconNumHigh = new List<int>();



    private List<string> m_AddIconOnce = new List<string>();//为确定大图标的图片名
    private string m_addIconBgDown = string.Empty;

    private List<int> m_SellectFreeSpinIndex = new List<int>();

    private List<int> m_SellectFreeSpinBonus = new List<int>();

    private List<int> m_SellectFreeSpinNum = new List<int>();
    private int MutilNum = 1;

    private Dictionary<string , string[]> changeMultWildFreePosDic = new Dictionary<string , string[]>();


    public int m_collectNum = 0;
    public string[] m_collectPosIndexStr;
    public bool m_hasCollectSprite = false;

    public string[] ChWildPos67;
    public bool CanChWildJiabei = false;
    public string[] ChWildPos81;
    public string[] ChWildPos75;
    public int ChWildNum67 = 1;
    public int ChWildNum75 = 1;

    public string FreeSpinCopyPos;
    public string FreeSpinCopyIcon;
    public List<string> FreeSpinCopyTo = new List<string>();
    public string[] WildCircle;

    public bool m_hasOnceJackPotCollect = false;

    public bool RespinAndFreeSpinEnd = false;

    public List<string> SpeedUpReelShan = new List<string>();
    public List<string> SpeedUpReelShanRow = new List<string>();
    public List<string> SpeedUpReelJiaSuRow = new List<string>();

    /// <summary>
    /// 获取奖励动画
    /// 0 -- 不显示
    /// 1 -- 盒子不动，图标动
    /// 2 -- 盒子动，放光，图标动
    /// 3 -- 盒子亮，图标动
    /// </summary>
    private List<int> m_RewardBoxAnim = new List<int>();
    private List<int> m_RewardIconAnim = new List<int>();
    private List<int> m_RewardIconAnimFather = new List<int>();
    private List<int> m_RewardLongIconAnim = new List<int>();

    //有关Drop的东西
    //ok保存了Drop的Name
    private string m_DropName = string.Empty;

    //高低倍率种子
    private int m_FreeBet = 0;

    private int m_Multiply = 0;//BigIcon倍率图标

    private int m_MutliHighValue = 0;//MutliHigh倍率值

    //ok保存了SpinBonus
    private int m_SpinBonusNum = 0;

    //ok保存自动转轮状态
    private int m_AutoSpinNum = 0;
    private bool m_IfDropCollect = false;

    private int m_RowCount = 5;

    //ok每行5个
    private int m_IconInRowCount = 5;

    private int m_AllIconCount = 15;

    private List<int> m_IconEachRow = new List<int>();

    private List<int> m_AddIconEachRow = new List<int>();

    private int m_RowPexL = 184;

    private int m_RowPexW = 184;

    private long m_TinyTinyWinTime = 1;

    private long m_TinyWinTime = 1;

    private long m_SmallSmallWinTime = 1;

    private long m_SmallWinTime = 1;

    private long m_MidMidWinTime = 1;

    private long m_MidWinTime = 1;

    //ok保存图标文件夹
    private Dictionary<int , List<string>> m_Imgs = new Dictionary<int , List<string>>();
    public string m_MutilHigh = string.Empty;

    public string HasCollectThreePlay = "0";

    public bool MinersGoldBrokening = false;
    public bool HasCollectIconJackPot;
    public string[] ChPos;

    public bool m_BigWinShow;
    public bool m_BuyTurntablShow;

    public bool UockSpin;


    public float AllTopCollectNum;
    public float NowTopCollectNum = 0;
    public int RewardTopCollectNum = 0;

    public string[] TopCollectIconPos;
    public int StartRewardTopCollectNum;

    public long RewardCoins=0;
    public long OnlyRewardCoins=0;
    public bool HasTopCollect;
    public string[] TopCollectMinigame;

    public int FreeSpinMult;
    public int FreeSpinNum;

    public string[] CollectNum;
    public string[] CollectPos;
    public string[] CollectRemaining;
    public bool HasCollectWild;
    public string[] CollectRemainingOld;

    public string ChIconNum;

    //time条宝石数量
    //ok保存Time的数据
    private int m_TimeBarTime = 0;
    private int m_TimeBarType = 0;


    //TimeBar宝石  
    private int m_TimeBarGo = 0;          //获得多少个宝石
    private int m_TimeBarAll = 0;         //TimeBar宝石总数量
    private int m_TimeBarBonusC = 0;      //获得的宝石数
    private int m_TimeBarBonusT = 0;      //TimeBarBonus
    private int m_TimeBarBonusAll = 0;    //TimeBar现在的瓜分池累积数量


    //DailyBar宝石
    private int m_DailyBarType = 0;
    private int m_DailyBarGo = 0;
    private int m_DailyBarAll = 0;         //每日宝石总数量
    private long m_DailyBarBonusC = 0;
    private long m_DailyBarBonusAll = 0;    //每日现在的累积奖池

    private string m_DiamondBarName = string.Empty;
    private string m_DiamondPointName = string.Empty;
    private string m_DiamondBonusName = string.Empty;

    public bool HighRollerOnce = false;

    private int m_WalletIcon = 0;
    private string m_WalletIconBonus = string.Empty;

    private bool m_IfGetDiamond = false;
    private bool m_IfGetDiamondBonus = false;
    private bool m_IfGetDiamondBonus2 = false;
    private bool m_IfGetMiniGame = false;

    public bool V_IsNeedCircleWild;

    public bool V_IsNeedCircleWildLock;

    //有关Reveal的东西
    //ok保存了Reveal的动画list
    private List<int> m_RevealList = new List<int>();

    //ok保存了Reveal动画播放的index
    private string m_RevealIconIndex = string.Empty;

    //ok图标是否需要魔法补全
    private bool m_IfReveal = false;

    private string m_Reveal = string.Empty;

    //有关MIDDLE的东西
    //ok保存了MIDDLE里面的图标
    private List<string> m_MiddleBigIconList = new List<string>();

    //ok是否掉落完成，开始播放动画
    private bool m_IfMiddleBigIconEvent = false;

    //ok开始飞绒毛
    private bool m_IfMiddleBigIcon = false;

    private string m_MiddleBigIcon = string.Empty;

    private List<string> m_MiddleBigIconAnimList = new List<string>();

    //有关FreeSpinAdd的东西
    //ok保存了FreeSpinAdd里面的可能值
    private List<int> m_FreeSpinAddList = new List<int>();


    //ok保存了FreeSpinAdd里面的值
    private int m_FreeSpinAddNum = 0;

    //ok是否开始播放FreeSpinAdd
    private bool m_IfFreeSpinAdd = false;

    //有关HotSymbol的东西
    //ok保存了HotSymbol的位置
    private List<int> m_HotSymbolPos = new List<int>();

    //ok保存了HotSymbol是否播放了动画
    private bool m_IfHotSymbol = false;
    private bool m_IfHotSymbolOnce = false;

    //ok保存了HotSymbol当前的动画播放时间
    private int m_HotSymbolTime = 0;

    //ok保存了HotSymbol的动画类型
    private float m_HotSymbolBonusPer = 0f;

    //ok保存了HotSymbol的倍率图标
    private int m_HotSymbolIcon = 0;

    private float m_HotSymbolBonus = 0f;

    private string m_HotSymbol = string.Empty;

    public int CollectTitle = 0;

    public int CollectEff = 0;

    public int ChWildEff = 0;

    public int JackPotEffNum = 0;

    public int FreeSpinChangeTitle = 0;

    public int FreeSpinPosX = 0;

    public int FreeSpinPosY = 0;

    public int CircleAnim = 0;

    public int OnceJackPotBarOpen = 0;


    //有关PositionBonus的东西
    //ok保存了PositionBonus的位置
    private List<int> m_PositionBonusPos = new List<int>();

    //ok保存了PositionBonus的是否播放
    private bool m_IfPositionBonusOnce;

    //ok保存了PositionBonus的总值
    private long m_PositionBonusBonus;

    //ok保存了PositionBonus的单值
    private float m_PositionBonusBonusOne;

    private string m_PositionBonus = string.Empty;

    //有关ScattarExtra的东西
    //ok保存ScattarExtra额外显示的图标
    private List<string> m_ScattarExtraPos = new List<string>();

    //ok保存ScattarExtra额外显示的图标的乘倍
    private Dictionary<string , string> m_ScattarExtraNum = new Dictionary<string , string>();

    public int V_MutilNum2 = 1;

    //有关CompassWild的东西
    //ok保存了CompassWild的起点
    private int m_CompassWildStartPos = 0;

    //ok保存了CompassWild的起点方向
    private int m_CompassWildDir = 0;

    //ok保存了CompassWild的结束位置
    private List<int> m_CompassWildEndPos = new List<int>();

    //ok保存了CompassWild是否已经开始播放
    private bool m_IfCompassWild = false;

    private string m_CompassWild = string.Empty;

    private string m_CompassWildNorth = string.Empty;

    //有关TurntableScattar的东西
    //ok保存了TurntableScattar的转盘奖励图标
    private List<int> m_TurntableScattarList = new List<int>();

    //ok保存了TurntableScattar的转盘奖励图标
    private int m_TurntableScattarResult = 0;

    //ok保存了TurntableScattar的转过一次
    private bool m_IfTurntableScattar = false;

    //ok保存了TurntableScattar的转FreeSpin
    private bool m_IfTurntableFreeSpin = false;

    //ok保存了TurntableScattar的类型
    private string m_TurntableType = string.Empty;

    //有关WildScattar的东西
    //ok保存了WildScattar的类型
    private string m_WildScattar = string.Empty;

    //有关AlightIcon的东西
    //ok保存了播放动画起始图标
    private string m_AlightName = string.Empty;

    //ok记录动画次数
    private string m_AlightEffNum = "0";

    //有关BigIconFly的东西
    //ok保存了播放动画起始图标
    private string m_BigIconFlyName = string.Empty;

    //ok记录动画次数
    private string m_BigIconFlyEffNum = "0";

    //有关NtoNWild的东西
    //ok保存了变换反转起点
    private List<int> m_NtoNWildStartPos = new List<int>();

    //ok保存了变换反转起点
    private List<int> m_NtoNWildEndPos = new List<int>();

    //ok保存了是否开启变换反转
    private bool m_IfNtoNWild = false;

    private string m_NtoNWild = string.Empty;

    //有关JumpWild的东西
    //ok保存了JumpWild生成动画开始的图标
    private string m_JumpWild = string.Empty;

    //有关Respin的东西
    //ok保存了Respin快慢转动信号
    private string m_Respin = string.Empty;

    //ok保存了Respin次数显示
    private string m_RespinLab = string.Empty;

    private bool m_IfRespin;

    //有关OneJackPot的东西
    //ok保存了JackPotBar的名字
    private string m_JackPotBarName = string.Empty;

    //ok保存了JackPotName的Bonus
    private string m_AllJackPotNmae = string.Empty;

    //ok保存了JackPot的钱
    private long m_OneJackPotBonusValue = 0L;

    //ok保存JackPotName
    private string m_AllJackPotBonusType = string.Empty;

    //ok保存了JackPot的位置
    private Dictionary<int , int> m_OneJackPotPos = new Dictionary<int , int>();

    //ok保存了JackPot的类型
    private int m_OneJackPotBonusType = 0;

    //记录JackPot初始钱数
    public List<long> m_JackPotOld = new List<long>();

    //记录当前类型滚动条的图片
    private string m_TimeBarPlay = string.Empty;

    //记录动画类型
    private int m_OneJackPotType = 0;

    //ok播放过JackPot赢获动画
    private bool m_OneJackPotAnim = false;

    //ok保存了动画是否开启
    private bool m_IfOneJackPotCollect = false;

    //ok保存了动画是否开启
    private bool m_IfOneJackPotBonus = false;

    //ok保存Free的装饰条名称
    private List<string> m_ALLTopCollectName = new List<string>();

    private string m_OneJackPotName = string.Empty;


    //有关DoubleJackPot的东西
    //ok保存了玩家抽中的两个倍率
    private List<int> m_DoubleJackPotIconList = new List<int>();

    //ok保存了玩家抽中倍率保存
    private int m_SelectedDoubleJackPot = -1;

    //有关DoubleGame的东西
    private long m_DoubleGameValue = 0L;

    public float V_FreeSpinBonusOld = 0;

    //ok保存了DoubleGame的结果
    private bool m_DoubleGameResult = false;

    //ok保存了DoubleGame的结果
    private int m_DoubleGameResult2 = 0;

    //ok保存了DoubleGame是否开始播放动画
    private bool m_IfDoubleGame = false;

    private bool m_IfSpinOnce;

    //有关FreeSpinTurn的东西
    //ok保存了FreeSpinTurn的转动次数
    private List<int> m_FreeSpinTurnTimes = new List<int>();

    //ok保存了FreeSpinTurn的单次结果
    private List<int> m_FreeSpinTurnReSult = new List<int>();

    //ok保存了FreeSpinTurn播放结果
    private int m_FreeSpinTurnTime = 0;

    //ok保存了FreeSpinTurn类型
    private string m_FreeSpinTurn = string.Empty;

    //ok保存了FreeSpinTurn是否开始播放动画
    private bool m_IfFreeSpinTurn = false;

    //有关SpinBonus的东西
    //ok保存SpinBonus
    private float m_DragonsBonus = 0L;

    private string m_DragonsBarName = string.Empty;

    private string m_DragonsAnimName = string.Empty;

    //ok保存SpinBonus值
    private Dictionary<long , List<long>> m_SpinBonus = new Dictionary<long , List<long>>();

    //ok保存上次余额保存值
    private List<int> m_DoubleGameOld = new List<int>();

    //ok保存最终钱数是否保存
    private bool m_SendCoinWithoutBuy = false;

    //ok保存余额不足
    private bool m_MoneyNotEnough = false;

    private bool oneBool = true;
    private bool twoBool = true;
    private bool threeBool = true;
    private bool fourBool = true;
    private bool fiveBool = true;

    //有关Dragons的东西
    private int m_Dragon1Num = 0;
    private int m_Dragon2Num = 0;
    private int m_Dragon3Num = 0;
    private int m_Dragon4Num = 0;

    //ok保存Dragons是否播放
    private bool m_IsDragons = false;

    //ok保存了bonus改变
    private float m_DragonsShowBonus = 0;

    private bool m_IsJackPot = false;

    private bool m_IsJackPotBonus = false;

    //ok保存MinBet值
    private bool m_IfJackPotMinBetStart = false;

    //ok保存MinBet值
    private float m_JackPotMinBet = 0.00f;

    /// <summary>
    /// ok保存右下角钻石
    /// </summary>
    private List<int> m_DiamondList = new List<int>();

    private int m_UseDoubleCoinResult = 0;

    /// <summary>
    /// This flag and m_IfUseCoin are forced to false on each level entry by RestAllFalgValue.
    /// </summary>
    private bool m_IfUseWild = false;

    private bool m_IfUseCoin = false;

    private List<int> m_UseWildResult = new List<int>();

    /// <summary>
    /// This holds -1 until a selection is made. SetSellectFreeSpin and SetSellectBonusAndSpin store
    /// the chosen index into m_SellectFreeSpinNumOne here. SetTurnTableFreeSpin and
    /// RestAllFalgValue leave it untouched, so an earlier index can remain after a turntable start
    /// or a new level.
    /// </summary>
    private int m_SendFreeSpinSelect = -1;

    private bool m_IfWildProp = false;

    private bool m_IfStartAddProp = false;

    private bool m_IfGuidProp = false;

    private int m_AddPropType = 0;

    private int m_AddPropValue = 0;

    private bool m_IfCollectMissionBonus = false;

    private int m_IfFirstTop = 0;

    /// <summary>
    /// This flag and the other top-event flags (FiveOfAKind, BigWin, Race, Level) are reset to
    /// false by RestAllFalgValue on level entry.
    /// </summary>
    private bool m_IfTopFreeSpin = false;

    private bool m_IfTopFiveOfAKind = false;

    private bool m_IfTopBigWin = false;

    private bool m_IfTopRace = false;

    private bool m_IfTopLevel = false;

    private int m_IconColl = 0;

    private int m_IconNowNum = 0;

    private int m_IconFullNumOld = 0;

    private int m_IconFullNum = 0;

    private float m_IconBonus = 0f;

    private List<int> m_FlyRankNum = new List<int>();

    private int m_JumpWildEffNum = 0;

    private int m_FlyWildRankNum = 0;

    private int m_FreeSpinSelectType = 0;

    private int m_FreeSpinSelectEffType = 0;

    private int m_FreeSpinBigWild = 0;

    private EM_SlotPanelType m_SlotPanel;

    private bool m_WildFreeSpin = false;

    private bool m_OnceSingleWILD = false;

    private bool m_KillTBbiankuang = false;

    public short[] V_MiniPosArr;

    public short[] V_MajorPosArr;

    public short[] V_GrandPosArr;


    private string m_DailyBarScr = string.Empty;

    public List<string> AllWinPos = new List<string>();

    public Dictionary<string , int> AlightIconPos = new Dictionary<string , int>();

    public Dictionary<int , string> JumpWildIconPos = new Dictionary<int , string>();

    public List<string> ExpandingRowListNext = new List<string>();

    public string BigIconFlySuccess = "true";
    public List<string> BigIconFlyPos = new List<string>();

    public List<string> ScatterSelectIcon = new List<string>();

    public List<string> GoldSelectIcon = new List<string>();


    private Dictionary<int , JackPotData> m_JackPotData = new Dictionary<int , JackPotData>();

    private List<int> m_JackPotPosData = new List<int>();

    private Dictionary<int , DragonsData> m_DragonsData = new Dictionary<int , DragonsData>();

    private List<int> m_DragonsPosList = new List<int>();

    private Dictionary<int , int> m_ChangeIconList = new Dictionary<int , int>();//对应图标，用于等比缩放

    private int m_MutliWild = 1;
    private int m_RespinNum = -1;

    private Dictionary<int , List<int>> m_RespinAnim = new Dictionary<int , List<int>>();

    private int m_RespinAll = 0;

    private Dictionary<int , LongIcon> m_CanShowLongIcon = new Dictionary<int , LongIcon>();

    private ChangeWild m_ChangeWildInfo = new ChangeWild();

    private CombBlock m_CombAnimInfo = new CombBlock();

    private Dictionary<int , string> m_BigIconAdminInfo = new Dictionary<int , string>();

    private List<int> m_BigIconAdminInfoKeys = new List<int>();

    private List<int> m_BigIconAdminIndexKeys = new List<int>();

    private string m_BigIconAdminEffType = string.Empty;

    private ChangeWild m_ChangeWildInfo2 = new ChangeWild();

    private string m_LineMultipe = string.Empty;

    private string m_pandaSpcType = string.Empty;

    private string m_FreeSpinChangeWild = string.Empty;

    private string m_New256 = string.Empty;

    private string m_WildAnim = string.Empty;

    private string m_NoBonus = string.Empty;

    private string m_NewWildAnim = string.Empty;

    private int m_BeforeBigWinEff = -1;

    private string m_LockWildSound = string.Empty;

    private string m_BgTitle = string.Empty;

    private string m_BgTitleList = string.Empty;

    private string m_FreeSpinWildSound = string.Empty;

    private string m_HighIcon = string.Empty;

    private string m_HighIcon6 = string.Empty;

    private string m_BigAnim = string.Empty;

    private string m_LongAnimNew = string.Empty;

    private string m_LongAnimNew256 = string.Empty;

    private List<string> m_SlotIcon = new List<string>();

    private string m_BGAndSpinMusic = string.Empty;

    private List<string> m_MultiWild = new List<string>();



    private PlayTable m_PlayerTable = new PlayTable();


    private List<int> m_OldRandIcon = new List<int>();


    public string OnlySpinPlaySound = "false";

    public int FullScreenHeight = 1280;

    public List<string> V_UnicornMagicManList = new List<string>();

    public string V_LockWildSoundType = string.Empty;

    public float V_SpecShowTransparent = 1f;

    private string m_ShowSpecImgName = string.Empty;

    private int m_BigIconVideo = 2;

    public string V_CombMovie = string.Empty;

    public string V_CombMovieRim = string.Empty;

    public string V_AudioMovie = string.Empty;

    public string V_SlotsBackMovie = string.Empty;

    public List<int> V_LockWildIndex = new List<int>();

    public List<int> V_LockWildSoundList = new List<int>();

    public List<int> V_LockIconIndex = new List<int>();

    public List<int> V_LockIconSoundList = new List<int>();

    public string V_FreeNotLongIcon = string.Empty;

    public string V_NoWin = string.Empty;

    public string V_SpinBonus = string.Empty;

    public string V_SpinBonus2 = string.Empty;

    public string V_SpinBonusMain = string.Empty;

    public string V_SpinBonusAnim = string.Empty;

    public string V_SpinBonusBtn = string.Empty;

    public string V_FreeSpinStartBg = string.Empty;

    public string V_FreeSpinStartPosNum = string.Empty;

    public string V_FreeSpinStartPosButton = string.Empty;

    public string V_FreeSpinStartPosLab = string.Empty;

    public string V_FreeSpinEndBg = string.Empty;

    public string V_FreeSpinEndPosNum = string.Empty;

    public string V_FreeSpinEndPosCoin = string.Empty;

    public string V_FreeSpinEndPosButton = string.Empty;

    public string V_FreeSpinRetrigger = string.Empty;

    public string V_FreeSpinRetriggerNum = string.Empty;

    public string V_FreeSpinRetriggerClose = string.Empty;

    public string V_EnterSound = string.Empty;

    public string V_MiniGameType = string.Empty;

    public string V_Mulitiply = string.Empty;

    public string V_Clone = string.Empty;

    public string V_BoxAnimTypeNew = string.Empty;

    public string V_BGSound = string.Empty;

    public string V_BGFreeSound = string.Empty;

    public string V_FreeSpinResName = string.Empty;

    public string V_FreeSpinIconName = string.Empty;

    public string V_ScattarExtra = string.Empty;

    public string V_FreeSpinResNameEff = string.Empty;

    public string V_FreeSpinResNameEffOnce = string.Empty;

    public string V_FreeSpinResNameEffAfter = string.Empty;

    public string V_FreeSpinResNameEffOnceOld = string.Empty;

    public string V_MiniGameNameEffOnce = string.Empty;

    public string V_LongIconAniName = string.Empty;

    public string V_LongIconFreeSpinAniName = string.Empty;

    public string V_LoneIconIcon = string.Empty;

    public string V_StandWildPos = string.Empty;

    public string V_ZeroResName = string.Empty;

    public string V_OneResName = string.Empty;

    public string V_TwoResName = string.Empty;

    public string V_LoopResName = string.Empty;

    public string V_ZeroResName1 = string.Empty;

    public string V_OneResName1 = string.Empty;

    public string V_TwoResName1 = string.Empty;

    public string V_LoopResName1 = string.Empty;


    public int V_JumpWildFreeSpinMult = 0;

    /// <summary>
    /// 0，不会动的框 1，不会动的自定义画面 2，会动，后会不见 5和1差不多，只是会逐渐显示
    /// </summary>
    public int V_BoxAnimType = 0;

    public bool V_StandWildLock = false;

    public List<int> V_StandWildIconIndex = new List<int>();

    public string V_StartStandWildPos = string.Empty;

    /// <summary>
    /// This starts at 1. RestAllFalgValue restores it to 1 and empties V_StartStandWildPos, so
    /// standing-wild state does not survive a level change.
    /// </summary>
    public int V_StandWildRate = 1;

    private EM_IconBlockType m_BlockType = EM_IconBlockType.None;

    private int m_BlockIconIndex = 0;

    private EM_BigAdminType m_BigIconAdminType = EM_BigAdminType.none;

    private int m_BigIconAdminIndex = 0;

    private int m_BigIconAdminIndexType = 0;

    private bool m_IsPlayCombMovie = false;

    public EM_LockWildType V_LockWildType;

    public string V_FreeSpinAniPos = string.Empty;

    public string V_SpeedUpAnimName = string.Empty;

    public string V_SpeedUpSoundName = string.Empty;

    public string V_SpeedFiveSoundName = string.Empty;

    public string V_FirstSpeedUpAnimName = string.Empty;

    public string V_FirstSpeedUpAnimName2 = string.Empty;

    public string V_FirstSpeedUpAnimNameNew = string.Empty;

    public string V_SpeedScattarNum = "0";

    public string V_NoBonusSpeed = string.Empty;

    public string V_SpeedUpType = string.Empty;

    public string V_BigRankWild = string.Empty;

    private List<string> m_HighIconX = new List<string>();


    /// <summary>
    /// The body is empty, so a call through the DataBase base type does nothing for this class.
    /// Per-level state is built in F_InitSlots instead.
    /// </summary>
    public override void F_InitData()
    {
    }

    /// <summary>
    /// The body is empty, so this override performs no data check.
    /// </summary>
    protected override void CheckAllDataReal()
    {
    }

    /// <summary>
    /// The body is empty, so no server data is pulled through this override.
    /// </summary>
    public override void F_GetGameDataFromServer()
    {
    }

    /// <summary>
    /// The body is empty. The level-entry reset that does run is RestAllFalgValue, called from
    /// F_InitSlots.
    /// </summary>
    public override void F_ReSetData()
    {
    }

    /// <summary>
    /// 进入关卡时初始化老虎机
    /// </summary>
    public void F_InitSlots(MissionDB.MissionInfo Mission)
    {
        // A null mission only logs and returns before any state is touched, so the previous
        // m_NowMission, bet and flags stay exactly as they were.
        if (Mission == null)
        {
            Debug.Log("关卡空");
            return;
        }
        Debug.Log("F_InitSlots:" + Mission.name);
        m_NowMission = Mission;

        // The reset must come before the flag assignments below, because it clears
        // m_IsStartFreeSpin and m_IsStartMiniGame. Running it afterwards would wipe the values
        // just taken from the mission.
        RestAllFalgValue();
        // Line count and rule number both come from OpenRule. From here on everything reads
        // m_NowMission, which holds the Mission argument stored above. The line count must be set
        // before costNeedUseInfo, which multiplies it by the bet.
        m_lineNum = m_ruleNum = m_NowMission.OpenRule;
        // CountUseBet reads m_NowMission, so it has to follow the assignment above. The bet it
        // chooses is one of the two factors costNeedUseInfo multiplies further down.
        CountUseBet();

        // Clearing first keeps a re-entered level from appending to the previous level's style
        // list.
        m_iconStyle.Clear();
        // The icon field is a comma-separated list of integers, so "3,5,7" becomes [3, 5, 7]. An
        // entry that is not an integer, such as a blank one between two commas, makes int.Parse
        // throw. That stops F_InitSlots partway, leaving the later setup steps unrun.
        string[] iconArr = m_NowMission.icon.Split(',');
        for (int i = 0; i < iconArr.Length; i++)
            m_iconStyle.Add(int.Parse(iconArr[i]));

        // Free spins still left on the mission restart free-spin mode on entry: FreeTime 3 gives
        // true, and FreeTime 0 gives false.
        m_IsStartFreeSpin = m_NowMission.FreeTime > 0;
        m_IsStartMiniGame = m_NowMission.MiniGame != 0;

        ResetSpecRuleVal();
        // At this point both m_lineNum and m_selMult hold their values for this level. The cost
        // and the slotsInfoChange event therefore reflect the new level before the remaining setup
        // calls run.
        costNeedUseInfo();
        InitSlotsLine();
        ResetRewardLine();
        ReadSlotsConfig();
        initAllRow();
        stuffSlotsIcon2();
        ReadPlayTableConfig();
    }

    public void costNeedUseInfo()
    {
        // The int line count is promoted to long before multiplying. For example, 20 lines at a
        // bet of 500 gives a cost of 10000.
        m_cost = m_lineNum * m_selMult;
        // The event is sent with no payload, so listeners have to read the new cost and bet from
        // the database themselves.
        m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.slotsInfoChange , null , null);
    }

    /// <summary>
    /// 重置所有标记
    /// </summary>
    public void RestAllFalgValue()
    {
        // These resets go through m_ControlMgr.m_DBMgr.m_slotsDB instead of this instance's
        // fields, so they act on whichever object the manager holds as the slots database. The
        // race database's random activity type is cleared as well.
        m_ControlMgr.m_DBMgr.m_slotsDB.M_RandomActivityType = string.Empty;
        m_ControlMgr.m_DBMgr.m_RaceDB.M_RandomActivityType = string.Empty;
        m_ControlMgr.m_DBMgr.m_slotsDB.UockSpin = false;
        m_ControlMgr.m_DBMgr.m_slotsDB.HasCollectIconJackPot = false;
        m_ControlMgr.m_DBMgr.m_slotsDB.HasCollectWild = false;
        m_ControlMgr.m_DBMgr.m_slotsDB.HasTopCollect = false;
        m_ControlMgr.m_DBMgr.m_slotsDB.m_hasOnceJackPotCollect = false;
        m_ControlMgr.m_DBMgr.m_slotsDB.m_hasCollectSprite = false;
        // Auto-loading is re-enabled every time a level is entered.
        m_ControlMgr.m_PhoneHelper.canAutoLoad = true;

        m_IfUseWild = false;
        m_IfUseCoin = false;
        m_IsStartFreeSpin = false;
        m_IsEndFreeSpin = false;
        m_IsEndFreeSpin2 = false;
        m_IsStartMiniGame = false;
        m_IsMaxNumIconShow = false;
        m_SlotsResult = EM_RewardStyle.noReward;
        m_Speconce = false;
        m_lastWin = 0;
        m_FreeEndAllNum = 0;
        m_FreeEndWin = 0;

        m_winLine.Clear();
        m_winPoint.Clear();
        m_winNum.Clear();
        m_winLineList.Clear();
        m_winLineBonus.Clear();
        m_speLine.Clear();
        m_spePoint.Clear();
        m_spePos.Clear();

        // Lock-wild and lock-icon state is cleaned before the standing-wild position and rate are
        // reset below, so no wild state carries from one level to the next.
        CleanAllLockWild();
        CleanAllLockIcon();
        V_StartStandWildPos = string.Empty;
        V_StandWildRate = 1;

        // -1 means no double-jackpot multiplier has been chosen. The guard only writes when a
        // selection exists, and either way the field ends at -1.
        if (m_SelectedDoubleJackPot != -1)
            m_SelectedDoubleJackPot = -1;

        m_IfTopFreeSpin = false;
        m_IfTopFiveOfAKind = false;
        m_IfTopBigWin = false;
        m_IfTopRace = false;
        m_IfTopLevel = false;
    }

    /// <summary>
    /// 计算本关卡使用的押注
    /// </summary>
    public void CountUseBet()
    {
        // If any of these conditions holds (isNew 4 or 6, free spins left, a respin flag, saved
        // respin bets, a free-spin selection, or a Medusa respin), the bet stored on the mission
        // as LastUseBet is used. It is also pushed to LvDB as the play bet.
        if (m_NowMission.isNew == 4 || m_NowMission.isNew == 6 || m_NowMission.FreeTime > 0
            || m_NowMission.IfRespin || m_NowMission.m_IfNewRespin || m_NowMission.SaveRespinBet.Count > 0
            || m_NowMission.IfFreeSel || m_NowMission.HasMedusaRespin)
        {
            m_selMult = m_NowMission.LastUseBet;
            m_ControlMgr.m_DBMgr.m_LvDB.F_SetPlayUseBet(m_selMult);
        }
        else if (m_ControlMgr.m_DBMgr.m_slotsDB.V_NowMission.NewBet != string.Empty && m_NowMission.LastUseBet2 != 0)
        {
            m_selMult = m_NowMission.LastUseBet2;
        }
        else
        {
            // A saved bet is accepted only when it is greater than 0 and no more than the maximum
            // usable bet. The float-to-long cast drops any fraction. With a maximum of 5000, a
            // saved 2000 is used, while a saved 0 or 8000 falls back to LastUseBet.
            float savedBet = m_ControlMgr.m_DBMgr.m_SettingDB.F_GetMissionUseBet();
            if (savedBet > 0f && savedBet <= m_ControlMgr.m_DBMgr.m_LvDB.F_GetCanUseMaxBet())
                m_selMult = (long)savedBet;
            else
                m_selMult = m_NowMission.LastUseBet;
            m_ControlMgr.m_DBMgr.m_LvDB.F_SetPlayUseBet(m_selMult);
        }

        // This override runs after whichever branch was taken. A non-empty SaveRespinBet also
        // triggers the first branch, so with no free spins and no free selection the final bet is
        // SaveRespinBet[0]: ["5000"] replaces LastUseBet with 5000. With FreeTime 2, LastUseBet
        // stands. A non-numeric entry makes long.Parse throw.
        if (m_NowMission.FreeTime <= 0 && !m_NowMission.IfFreeSel && m_NowMission.SaveRespinBet.Count > 0)
        {
            m_selMult = long.Parse(m_NowMission.SaveRespinBet[0]);
            m_ControlMgr.m_DBMgr.m_LvDB.F_SetPlayUseBet(m_selMult);
        }
    }

    public void SetSellectFreeSpin(int freeSpinIndex)
    {
        // The selected index is kept here. 626 explains that -1 means nothing has been chosen yet.
        m_SendFreeSpinSelect = freeSpinIndex;
        m_IsStartFreeSpin = true;
        // freeSpinIndex is an index into m_SellectFreeSpinNumOne, not a spin count, and an index
        // outside the list throws. FreeAll and FreeTime both get the chosen count, so the round
        // starts with all spins remaining.
        m_NowMission.FreeAll = m_ControlMgr.m_DBMgr.m_slotsDB.V_NowMission.m_SellectFreeSpinNumOne[freeSpinIndex];
        m_NowMission.FreeTime = m_ControlMgr.m_DBMgr.m_slotsDB.V_NowMission.m_SellectFreeSpinNumOne[freeSpinIndex];
        // FreeBonusAll is zeroed so the new free-spin round's total starts from nothing, instead
        // of adding to a previous round's total.
        m_NowMission.FreeBonusAll = 0;
    }

    /// <summary>
    /// This starts free spins without recording a selection index, so m_SendFreeSpinSelect keeps
    /// its earlier value.
    /// </summary>
    public void SetTurnTableFreeSpin(int freeSpinCount)
    {
        // Here the argument is the spin count itself, not an index.
        m_IsStartFreeSpin = true;
        // For example, a count of 10 sets both FreeAll and FreeTime to 10, and FreeBonusAll is
        // then cleared, the same as in the index-based setters.
        m_NowMission.FreeAll = freeSpinCount;
        m_NowMission.FreeTime = freeSpinCount;
        m_NowMission.FreeBonusAll = 0;
    }

    /// <summary>
    /// This writes the same state as SetSellectFreeSpin: the selection index, the start flag, both
    /// spin totals read from m_SellectFreeSpinNumOne, and a zeroed FreeBonusAll.
    /// </summary>
    public void SetSellectBonusAndSpin(int FreeBonusALLNum , int freeSpinIndex)
    {
        m_SendFreeSpinSelect = freeSpinIndex;
        m_IsStartFreeSpin = true;
        // As in SetSellectFreeSpin, freeSpinIndex is an index into m_SellectFreeSpinNumOne, and both
        // totals get the count at that index.
        m_NowMission.FreeAll = m_ControlMgr.m_DBMgr.m_slotsDB.V_NowMission.m_SellectFreeSpinNumOne[freeSpinIndex];
        m_NowMission.FreeTime = m_ControlMgr.m_DBMgr.m_slotsDB.V_NowMission.m_SellectFreeSpinNumOne[freeSpinIndex];
        // As in the other two setters, the round's FreeBonusAll total restarts at zero.
        m_NowMission.FreeBonusAll = 0;
    }
}
