/// <summary>
/// The game's events, sent through EventMgr.
/// </summary>
public enum EM_GAMEEVENT
{
    EscCloseAlert,
    EndFreeSpin,
    VipInfoOk,
    GetBagOK,
    GetBagNotOK,
    ActiveOk,
    ClearScence,
    ChangeSound,
    ScenceViewRace,
    FacebookBonusEvent,
    slotsResultOk,
    StartPlayIconAnim,
    EndPlayIconAnim,
    SpinEnd,
    IconStopChangeClone,
    StartClone,
    ChangeIconPic,
    ChangeIconPicAlpha,
    PropWildAnim,
    SpinStop,
    slotsInfoChange,
    DoubleGame,
    TimeBar,
}

/// <summary>
/// The alert windows that AlertMgr opens.
/// </summary>
public enum EM_AlertStyle
{
    QuitConfirm,
    ContactUs,
    FacebookLogin,
    WelcomeBonus,
    EndHasBonus,
    FaceBookBonus,
    Top100,
    VipShowInfo,
    ActiveInfoBox,
    FirstBuy,
    GameSysErr,
    CardInfo,
    FundInfo,
    QuestAlert_2,
    QuestAlert_1,
    QuestAlert_VIP,
    QuestAlert_CashBack,
    QuestBonus_FreeSpinWin,
    QuestAlert_FreeSpinWin,
    QuestBonus_MathUpWin,
    QuestAlert_MathUpWin,
    QuestBonus_Battle,
    QuestAlert1_Battle,
    QuestAlert_MegaWin,
    BackToLobbyAd,
    DailyTurntable,
    FreeSpinEnd,
    FreeBet,
}

public enum EM_AccoutStyle
{
    Guest,
    FaceBook,
}

public enum EM_AlertRetVal
{
    forgo,
    Cancel,
}

/// <summary>
/// A spin's multiplier; each value is its multiplier.
/// </summary>
public enum EM_MulitiplyType
{
    Mulitiply_1 = 1,
    Mulitiply_2 = 2,
    Mulitiply_3 = 3,
    Mulitiply_5 = 5,
    Mulitiply_7 = 7,
    Mulitiply_10 = 10,
}

public enum EM_RewardStyle
{
    noReward,
    normalReward,
    freeSpinReward,
}

public enum EM_SlotPanelType
{
    ThreeToFive,
    FourToFive,
    FiveToFive,
    MonkeyKingGraze,
    ThreeThreeThree,
}

public enum EM_IconBlockType
{
    None,
}

public enum EM_BigAdminType
{
    none,
}

public enum EM_LockWildType
{
}

/// <summary>
/// The icon ids that count as bonus and scatter.
/// </summary>
public enum EM_SoltsIconInfo
{
    icon_bonus = 12,
    icon_scattee = 13,
}

/// <summary>
/// A machine's special play styles, listed by number in MissionInfo.SlotsType.
/// </summary>
public enum EM_SlotsGameStyle
{
    LongIcon = 1,
}
