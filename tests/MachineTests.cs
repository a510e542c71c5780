/*
 * Exercises SlotsMachineDB, the slot-machine state held by the controller's database manager, by
 * calling its entry points directly after a boot that sets level 10 and 1000 points. Most tests
 * build a Buffalo mission record, pass it to F_InitSlots, then read back bet, line, cost and board
 * values. Server-driven features such as the double game and time bar are awaited by stepping
 * engine frames until a registered event arrives, since the class itself is the event handler and
 * records what it is sent. Some tests swap a server action's reply and restore it in finally, and
 * a few reach private methods by reflection.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// SlotsMachineDB as DBMgr holds it, with the mission "Buffalo".
public class MachineTests : EventHandler
{
    /// <summary>
    /// Shared by every event kind a test registers, so a count mixes slotsInfoChange, DoubleGame
    /// and TimeBar alike; only the event id is kept.
    /// </summary>
    private readonly List<string> m_Events = new List<string>();

    void EventHandler.HandleEventMsg(EM_GAMEEVENT eventId, string parameter1, string parameter2)
    {
        m_Events.Add(eventId.ToString());
    }

    private SlotsMachineDB Boot(params EM_GAMEEVENT[] events)
    {
        TestGame.Boot();
        // The 1000 points are what the bet tests measure against: F_SetCanUseBet picks 20 with
        // them and 1 once points are set to 0.
        TestGame.Ctrl.m_DBMgr.m_LvDB.V_Level = 10;
        TestGame.Ctrl.m_DBMgr.m_LvDB.V_GetNowPoint = 1000;
        foreach (EM_GAMEEVENT e in events)
        {
            TestGame.Ctrl.m_EventMgr.F_RegisterEvent(e, this);
        }
        return TestGame.Ctrl.m_DBMgr.m_slotsDB;
    }

    // As MissionDB.SlotsInfo_CallBack builds it from the lobby's mission list, with fields to vary.
    private static MissionDB.MissionInfo Buffalo(string icon = "1,2,3,4,5,6,7,8,9,10,12,13")
    {
        // OpenRule sets the line count and LastUseBet the starting bet, so an init with these
        // defaults costs 25 × 10 = 250 per spin, which UseRuleLine_WrapsAtBothEnds relies on.
        MissionDB.MissionInfo mission = new MissionDB.MissionInfo();
        mission.name = "Buffalo";
        mission.Id = "1";
        mission.OpenRule = 25;
        mission.icon = icon;
        mission.LastUseBet = 10;
        return mission;
    }

    /// <summary>
    /// Steps at most 2000 frames, then asserts, so a condition that never holds fails the test
    /// instead of hanging it.
    /// </summary>
    private static void Wait(Func<bool> done)
    {
        for (int i = 0; i < 2000 && !done(); i++)
        {
            Game.Frames(Game.FrameTime);
        }
        Assert.True(done());
    }

    /// <summary>
    /// Cells are read in index order; 15 covers five reels of three, and a smaller count gives a
    /// prefix, which RandomFill uses to skip reel 0.
    /// </summary>
    private static string Board(SlotsMachineDB db, int count = 15)
    {
        return string.Join(",", Enumerable.Range(0, count).Select(db.F_GetIconIntByIndex));
    }

    [Fact]
    public void EnterBuffalo_SetsBetConfigReelsAndPlayTable_ThenANoPackMachineGetsDefaults()
    {
        SlotsMachineDB db = Boot();
        SceneManager.LoadScene("Scence");
        MissionDB missions = TestGame.Ctrl.m_DBMgr.m_MissionDB;
        Wait(() => missions.F_GetChapterInfoByName("Buffalo") != null);
        MissionDB.MissionInfo mission = missions.F_GetChapterInfoByName("Buffalo");
        // As the machine list (not in src) would before it enters.
        TestGame.Ctrl.m_ResHelper.F_StartDownLoadResPack(mission.DownUrl, "ms2/Buffalo.ab", mission.name, null);
        Wait(() => TestGame.Ctrl.m_ResHelper.F_IsHasMissionRes("Buffalo"));
        // With the pack present the machine takes the pack's settings: 25 lines at bet 100 costs
        // 2500, each reel shows 3 icons, every board icon comes from the mission's icon list, and
        // the background is named after the mission.
        db.F_InitSlots(mission);

        Assert.Same(mission, db.V_NowMission);
        Assert.Equal(25, db.V_SelectRuleNum);
        Assert.Equal(25 * 100, db.V_PlayCost);
        Assert.Equal(new[] { 3, 3, 3, 3, 3 }, db.V_IconEachRow);
        Assert.All(Board(db).Split(','), icon => Assert.Contains(icon, mission.icon.Split(',')));
        Assert.Equal("0", db.V_Mulitiply);
        Assert.Equal("BuffaloBackGround", db.V_PlayTable.BackGround);
        Assert.Empty(EngineLoop.Exceptions);

        // A null mission is ignored and leaves the current one in place.
        db.F_InitSlots(null);
        Assert.Same(mission, db.V_NowMission);

        // Marks left in these three lists must all be cleared by the next init; a machine with no
        // downloaded pack gets empty multiply and background strings and "0" for the scatter
        // speed.
        db.V_RewardIconAnim.Add(1);
        db.V_LockWildIndex.Add(1);
        db.V_LockIconIndex.Add(1);
        MissionDB.MissionInfo other = Buffalo();
        other.name = "NoPack";
        db.F_InitSlots(other);
        Assert.Equal(0, db.V_RewardIconAnim.Count + db.V_LockWildIndex.Count + db.V_LockIconIndex.Count);
        Assert.Equal(string.Empty, db.V_Mulitiply);
        Assert.Equal("0", db.V_SpeedScattarNum);
        Assert.Equal(string.Empty, db.V_PlayTable.BackGround);
    }

    [Theory]
    [InlineData("ThreeToFive", 4, "5,5,5")]
    [InlineData("FourToFive", 4, "5,5,5,5")]
    [InlineData("FiveToFive", 3, "5,5,5,5,5")]
    [InlineData("MonkeyKingGraze", 2, "5,5,5,5,5")]
    [InlineData("ThreeThreeThree", 2, "43,44,45")]
    [InlineData("ThreeToFive", 5, "-1,-1,-1")]
    public void SlotsRowInfo_FollowsThePanelOfTheConfig(string panel, int reel, string expected)
    {
        SlotsMachineDB db = Boot();
        // Writes a pack zip whose only entry is SlotsConfig.xml, so the panel name is the one
        // thing that changes between cases. The mission is named after the panel, as the pack path
        // is, and its icon list "5" makes every random cell 5. Reel length follows the panel: 3
        // cells for ThreeToFive on reel 4, 4 for FourToFive, 5 for FiveToFive, and a reel index
        // past the board (5) reads -1 in each cell.
        string path = ResHelper.F_GetResPackPath(panel);
        Directory.CreateDirectory(Path.GetDirectoryName(path));
        using (ZipArchive zip = ZipFile.Open(path, ZipArchiveMode.Create))
        using (StreamWriter writer = new StreamWriter(zip.CreateEntry("SlotsConfig.xml").Open()))
        {
            writer.Write("<root><SlotsConfig SlotPanel=\"" + panel + "\" SlotsIconNumLow=\"5,40\" SlotsIconNumHigh=\"5,48\"/>"
                + "<LongIcon id=\"56\" show=\"0,0,40\"/><LongIcon id=\"59\" show=\"0,0,40\"/><LongIcon id=\"62\" show=\"0,0,40\"/></root>");
        }
        MissionDB.MissionInfo mission = Buffalo("5");
        mission.name = panel;
        db.F_InitSlots(mission);

        Assert.Equal(expected, db.F_GetSlotsRowInfo(reel));
        // Every case expects 20 entries here whatever the panel.
        Assert.Equal(20, db.V_AddIconDList.Count);
    }

    [Fact]
    public void LinesAndBets_RecomputeTheCostAndSendSlotsInfoChange()
    {
        SlotsMachineDB db = Boot();
        db.F_InitSlots(Buffalo());
        // Registered after init so only the seven changes below are counted, one slotsInfoChange
        // per call.
        TestGame.Ctrl.m_EventMgr.F_RegisterEvent(EM_GAMEEVENT.slotsInfoChange, this);

        // From 25 lines at bet 10: up gives 20 (500), max gives 100 (2500), up from max wraps to 1
        // (25), F_SetPlayerBet 50 gives 1250 and saves 50 as the mission bet, F_SetCanUseBet gives
        // 20 with 1000 points and 1 with none, and one line fewer gives 24 × 1.
        db.F_SetSlotsMult(true);
        Assert.Equal(25 * 20, db.V_PlayCost);
        db.F_SetMaxBet();
        Assert.Equal(25 * 100, db.V_PlayCost);
        db.F_SetSlotsMult(true);
        Assert.Equal(25 * 1, db.V_PlayCost);
        db.F_SetPlayerBet(50);
        Assert.Equal(25 * 50, db.V_PlayCost);
        Assert.Equal(50f, TestGame.Ctrl.m_DBMgr.m_SettingDB.F_GetMissionUseBet());
        db.F_SetCanUseBet();
        Assert.Equal(25 * 20, db.V_PlayCost);
        TestGame.Ctrl.m_DBMgr.m_LvDB.V_GetNowPoint = 0;
        db.F_SetCanUseBet();
        Assert.Equal(25 * 1, db.V_PlayCost);
        db.F_SetUseRuleLine(false);
        Assert.Equal(24 * 1, db.V_PlayCost);
        Assert.Equal(7, m_Events.Count);
    }

    [Theory]
    [InlineData(true, 50)]
    [InlineData(false, 20)]
    public void ANewBetMachineStepsFromItsBetInUse(bool isAdd, long expected)
    {
        SlotsMachineDB db = Boot();
        MissionDB.MissionInfo mission = Buffalo();
        mission.NewBet = "1";
        mission.LastUseBet2 = 40;
        // With NewBet "1" stepping starts from LastUseBet2 (40), so up gives 50 and down gives 20.
        db.F_InitSlots(mission);
        db.F_SetSlotsMult(isAdd);
        Assert.Equal(expected, db.V_SelMult);
    }

    [Theory]
    [InlineData(true, 25, 1)]
    [InlineData(false, 1, 25)]
    public void UseRuleLine_WrapsAtBothEnds(bool isAdd, int from, int expected)
    {
        SlotsMachineDB db = Boot();
        db.F_InitSlots(Buffalo());
        // Lines are stepped down until they reach the start value; down from 1 wraps to 25 and up
        // from 25 wraps to 1, with cost following lines × 10.
        while (db.V_SelectRuleNum != from)
        {
            db.F_SetUseRuleLine(false);
        }
        db.F_SetUseRuleLine(isAdd);
        Assert.Equal(expected, db.V_SelectRuleNum);
        Assert.Equal(expected * 10, db.V_PlayCost);
    }

    [Theory]
    [InlineData(0, "", 0, 0, null, 0, 30)]
    [InlineData(4, "", 0, 50, null, 0, 30)]
    [InlineData(0, "1", 40, 50, null, 0, 40)]
    [InlineData(0, "", 0, 50, null, 0, 50)]
    [InlineData(0, "", 0, 5000, null, 0, 30)]
    [InlineData(4, "", 0, 50, "300", 0, 300)]
    [InlineData(0, "", 0, 50, "300", 3, 30)]
    public void CountUseBet_PicksTheBetByItsBranches(int isNew, string newBet, long lastUseBet2, long saved, string respinBet, int freeTime, long expected)
    {
        SlotsMachineDB db = Boot();
        // A saved bet is stored by first entering Buffalo and setting it, so the second init can
        // find it. In the cases, LastUseBet 30 is the fallback: isNew 4 ignores a saved 50, NewBet
        // "1" takes LastUseBet2 40, a saved 50 wins, a saved 5000 falls back to 30, a respin bet
        // 300 is taken with isNew 4 but not with FreeTime 3.
        if (saved > 0)
        {
            db.F_InitSlots(Buffalo());
            db.F_SetPlayerBet(saved);
        }
        MissionDB.MissionInfo mission = Buffalo();
        mission.LastUseBet = 30;
        mission.isNew = isNew;
        mission.NewBet = newBet;
        mission.LastUseBet2 = lastUseBet2;
        mission.FreeTime = freeTime;
        if (respinBet != null)
        {
            mission.SaveRespinBet.Add(respinBet);
        }
        db.F_InitSlots(mission);
        Assert.Equal(expected, db.V_SelMult);
    }

    [Fact]
    public void RandomFill_KeepsIconOutAndOneWildAndScatter_AndAnEmptyPoolGivesOne()
    {
        SlotsMachineDB db = Boot();
        MissionDB.MissionInfo mission = Buffalo("1,2,12,13");
        mission.IconOut[0] = new List<int> { 1, 2 };
        mission.IconOutSpin.Add(2);
        db.F_InitSlots(mission);

        string[] reel0 = db.F_GetSlotsRowInfo(0).Split(',');
        // Reel 0 must hold 1, 12 and 13 once each with 1 in its third cell, and all twelve cells
        // after reel 0 must read 1; the Substring skips the first three cells and their trailing
        // comma.
        Assert.Equal(new[] { "1", "12", "13" }, reel0.OrderBy(int.Parse).ToArray());
        Assert.Equal("1", reel0[2]);
        Assert.Equal(string.Join(",", Enumerable.Repeat(1, 12)), Board(db).Substring(Board(db, 3).Length + 1));
    }

    [Fact]
    public void SortWinSlotsLine_PutsEachLineOnItsCells_AndAConflictGives11()
    {
        SlotsMachineDB db = Boot();
        db.F_InitSlots(Buffalo());
        BindingFlags flags = BindingFlags.NonPublic | BindingFlags.Instance;
        typeof(SlotsMachineDB).GetMethod("InitSlotsLine", flags).Invoke(db, null);
        MethodInfo sort = typeof(SlotsMachineDB).GetMethod("SortWinSlotsLine", flags);
        sort.Invoke(db, new object[] { 1, "3,3,3" });
        sort.Invoke(db, new object[] { 4, "5,5,5,3,5" });
        Assert.Equal("0,3,5,0,11,0,5,3,0,0,3,0,0,0,5", Board(db));
    }

    [Fact]
    public void DoubleGame_AsksTheServerAndSendsTheResult()
    {
        SlotsMachineDB db = Boot(EM_GAMEEVENT.DoubleGame);
        db.F_InitSlots(Buffalo());
        db.F_DoubleGameServer(1);
        Wait(() => m_Events.Count > 0);
        // The card lies in 1..52 and V_DoubleGameResult must equal whether it is odd.
        Assert.InRange(db.V_DoubleGameResult2, 1, 52);
        Assert.Equal(db.V_DoubleGameResult2 % 2 == 1, db.V_DoubleGameResult);
    }

    [Theory]
    [InlineData("<root/>", false, 0)]
    [InlineData("<root><result wm=\"true\"/></root>", true, 0)]
    [InlineData("<root><result poker=\"7\"/></root>", false, 7)]
    public void DoubleGame_ReplyWithMissingParts_CountsAsALoss(string reply, bool win, int poker)
    {
        SlotsMachineDB db = Boot(EM_GAMEEVENT.DoubleGame);
        db.F_InitSlots(Buffalo());
        // Both results are preset to the opposite of the expectation so the assertions prove the
        // reply was applied: a missing wm reads as false and a missing poker as 0. The wm action
        // is restored in finally so later tests get the normal reply.
        db.V_DoubleGameResult = !win;
        db.V_DoubleGameResult2 = 99;
        Func<Dictionary<string, string>, string> wm = Game.Server.Actions["wm"];
        Game.Server.Actions["wm"] = fields => reply;
        try
        {
            db.F_DoubleGameServer(0);
            Wait(() => m_Events.Count > 0);
        }
        finally
        {
            Game.Server.Actions["wm"] = wm;
        }
        Assert.Equal(win, db.V_DoubleGameResult);
        Assert.Equal(poker, db.V_DoubleGameResult2);
    }

    [Fact]
    public void TimeBarFromTheServer_AndTheDailyBar()
    {
        SlotsMachineDB db = Boot(EM_GAMEEVENT.TimeBar);
        db.F_InitSlots(Buffalo());
        db.F_TimeBarServer();
        Wait(() => m_Events.Count > 0);
        // The default spin reply gives time 300, type 1 and total 10, with progress within 0..10.
        Assert.Equal(new[] { 300, 1, 10 }, new[] { db.V_TimeBarTime, db.V_TimeBarType, db.V_TimeBarAll });
        Assert.InRange(db.V_TimeBarGo, 0, 10);

        // The result attribute splits on "_": "2_bar_4_10_50_900" gives type 2, source "bar",
        // progress 4, total 10, bonus 50 and bonus total 900; a reply with no task zeroes type,
        // progress and total.
        db.DailyBarFirst("<task result=\"2_bar_4_10_50_900\"/>");
        Assert.Equal(new long[] { 2, 4, 10, 50, 900 }, new long[] { db.V_DailyBarType, db.V_DailyBarGo, db.V_DailyBarAll, db.V_DailyBarBonusC, db.V_DailyBarBonusAll });
        Assert.Equal("bar", db.V_DailyBarScr);
        db.DailyBarFirst("<root/>");
        Assert.Equal(new long[] { 0, 0, 0 }, new long[] { db.V_DailyBarType, db.V_DailyBarGo, db.V_DailyBarAll });
    }

    [Fact]
    public void TimeBar_EmptyPartAfterTheColon_KeepsTheBar_AndStillSendsTheEvent()
    {
        SlotsMachineDB db = Boot(EM_GAMEEVENT.TimeBar);
        db.F_InitSlots(Buffalo());
        db.F_TimeBarServer();
        Wait(() => m_Events.Count == 1);
        int go = db.V_TimeBarGo;
        Func<Dictionary<string, string>, string> spin = Game.Server.Actions["spin"];
        // A play value with nothing after ":" must leave progress where the first reply put it,
        // while TimeBar still fires a second time.
        Game.Server.Actions["spin"] = fields => "<root><result play=\"x:\"/></root>";
        try
        {
            db.F_TimeBarServer();
            Wait(() => m_Events.Count == 2);
        }
        finally
        {
            Game.Server.Actions["spin"] = spin;
        }
        Assert.Equal(new[] { 300, 1, go, 10 }, new[] { db.V_TimeBarTime, db.V_TimeBarType, db.V_TimeBarGo, db.V_TimeBarAll });
    }

    [Fact]
    public void JackPotAndDragonsData()
    {
        SlotsMachineDB db = Boot();
        // Entries split on "," and fields on "_": "0_3_10_1.5_100" yields progress 3, total 10 and
        // value 1.5; the min bet of 200 matches the second entry's last field.
        db.F_SetJackPotMission("0_3_10_1.5_100,1_0_5_2_200");
        Assert.Equal(2, db.F_GetJackPotCount());
        JackPotData jackPot = db.F_GetJackPotDataByIndex(0);
        Assert.Equal(new object[] { 3, 10, 1.5f }, new object[] { jackPot.JackPotGo, jackPot.JackPotAll, jackPot.JackPotValue });
        Assert.Equal(200f, db.V_JackPotMinBet);

        // Sections split on "|": entries, then "4,7", then show bonus 100 and bonus 200; the
        // second entry "1_8_2_2" gives index 1, total 8, progress 2, bet 2. With an empty second
        // section and zero bonuses V_DragonsValue reads false.
        db.F_SetDragonsMission("0_10_3_1.5,1_8_2_2|4,7|100|200");
        Assert.Equal(2, db.F_GetDragonsCount());
        DragonsData dragons = db.F_GetDragonsDataByIndex(1);
        Assert.Equal(new object[] { 1, 8, 2, 2f }, new object[] { dragons.DragonsIndex, dragons.DragonsAll, dragons.DragonsGo, dragons.DragonsBet });
        Assert.True(db.V_DragonsValue);
        Assert.Equal(new[] { 100f, 200f }, new[] { db.V_DragonsShowBonus, db.V_DragonsBonus });

        db.F_SetDragonsMission("0_10_3_1.5||0|0");
        Assert.False(db.V_DragonsValue);
    }

    [Theory]
    [InlineData("choice", 10)]
    [InlineData("turntable", 7)]
    [InlineData("bonus", 15)]
    public void FreeSpinChoice_StartsTheRound(string kind, int spins)
    {
        SlotsMachineDB db = Boot();
        MissionDB.MissionInfo mission = Buffalo();
        mission.m_SellectFreeSpinNumOne.AddRange(new[] { 5, 10, 15 });
        mission.FreeBonusAll = 99;
        db.F_InitSlots(mission);
        Assert.False(db.V_IsStartFreeSpin);
        // Choice index 1 takes 10 from {5, 10, 15}, the turntable passes 7 directly, and
        // bonus-and-spin (0, 2) is expected to give 15; each sets count and total to that number
        // and the bonus total to 0 despite FreeBonusAll 99.
        if (kind == "choice")
            db.SetSellectFreeSpin(1);
        else if (kind == "turntable")
            db.SetTurnTableFreeSpin(7);
        else
            db.SetSellectBonusAndSpin(0, 2);
        Assert.True(db.V_IsStartFreeSpin);
        Assert.Equal(new long[] { spins, spins, 0 }, new long[] { db.V_FreeSpinNum, db.V_FreeSpinAll, db.V_FreeSpinBonusAll });
    }
}
