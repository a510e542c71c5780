/*
 * Opens the FreeSpinEnd and FreeBet alerts over a booted game whose Buffalo machine has its
 * resource pack downloaded, and checks labels, sprites, positions, sounds and how each alert
 * closes. Machine sets the mission and polls the download; the Open helpers seed SlotsMachineDB
 * fields, some private via reflection, before asking the alert manager to show the alert, so the
 * popup reads that state as it opens. Tests then advance time with "wait" commands or send the
 * popup its animation messages directly, and most end by asserting no engine exceptions.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class PopupTests
{
    /// <summary>
    /// Keeps event ids in arrival order so a test can assert exactly one EndFreeSpin.
    /// </summary>
    private class EventLog : EventHandler
    {
        public List<EM_GAMEEVENT> Got = new List<EM_GAMEEVENT>();

        public void HandleEventMsg(EM_GAMEEVENT EventId, string Parameter1, string Parameter2)
        {
            Got.Add(EventId);
        }
    }

    private static void SetPrivate(SlotsMachineDB db, string field, object value)
    {
        // A misspelled field makes GetField return null, so the test fails with a null reference
        // instead of silently skipping the value.
        typeof(SlotsMachineDB).GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(db, value);
    }

    /// <summary>The Buffalo machine's state as a spin leaves it, with its res pack downloaded.</summary>
    private static SlotsMachineDB Machine()
    {
        TestGame.Boot();
        SlotsMachineDB db = TestGame.Ctrl.m_DBMgr.m_slotsDB;
        db.m_NowMission = new MissionDB.MissionInfo { name = "Buffalo", Id = "1" };
        TestGame.Ctrl.m_ResHelper.F_StartDownLoadResPack("ms2/Buffalo.ab", "ms2/Buffalo.ab", "Buffalo", null);
        // Polls at most 300 waits of 0.1 s without asserting, so a failed download shows up later
        // as a missing object or exception.
        for (int i = 0; i < 300 && !TestGame.Ctrl.m_ResHelper.F_IsHasMissionRes("Buffalo"); i++)
        {
            TestGame.Run("wait 0.1");
        }
        return db;
    }

    private static T Find<T>(string name) where T : Component
    {
        return GameObject.Find(name).GetComponent<T>();
    }

    private static AudioSource Playing(string clip)
    {
        // Searches every object's AudioSources for one playing the named clip; null means nothing
        // plays it.
        return GameObject.AllObjects().SelectMany(o => o.GetComponents<AudioSource>()).FirstOrDefault(s => s.clip != null && s.clip.name == clip && s.isPlaying);
    }

    private static SlotsMachineDB OpenFreeSpinEnd(string bg)
    {
        SlotsMachineDB db = Machine();
        // 12 spins and 34500 coins are what the labels show ("34,500"); the three "x,y" strings
        // only place items in the background layout. Opening resets V_FreeSpinAll to 0.
        db.V_FreeSpinAll = 12;
        db.V_FreeSpinBonusAll = 34500;
        db.V_FreeSpinEndBg = bg;
        db.V_FreeSpinEndPosNum = "10,20";
        db.V_FreeSpinEndPosCoin = "30,40";
        db.V_FreeSpinEndPosButton = "50,60";
        TestGame.Ctrl.m_AlertMgr.F_ShowAlert(EM_AlertStyle.FreeSpinEnd, string.Empty);
        TestGame.Run("wait 0.1");
        return db;
    }

    [Fact]
    public void FreeSpinEndShowsTheRoundAndItsSoundOnTheOpeningEvent()
    {
        SlotsMachineDB db = OpenFreeSpinEnd(string.Empty);
        Assert.Equal("12 FREE SPINS", Find<UILabel>("FreeTime").text);
        Assert.Equal("34,500", Find<UILabel>("WinGold").text);
        Assert.Equal(0, db.V_FreeSpinAll);
        Assert.Null(Playing("FreeSpinEndSound"));
        // The sound starts only on the StartFreeSpinEnd message, sent directly here.
        GameObject.Find("FreeSpinEnd").SendMessage("StartFreeSpinEnd");
        Assert.NotNull(Playing("FreeSpinEndSound"));
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Theory]
    [InlineData("", "FirstObj", "SecondObj")]
    [InlineData("FreeSpinEndBg", "SecondObj", "FirstObj")]
    public void FreeSpinEndLayouts(string bg, string shown, string hidden)
    {
        OpenFreeSpinEnd(bg);
        // An empty background shows FirstObj; a named one shows SecondObj, uses that sprite and
        // places FreeTime2, WinGold2 and StartBox at the seeded positions with z -1. FirstObj's
        // WinGold is still filled, reached through the alert's transform because GameObject.Find
        // returns null for the hidden object.
        Assert.NotNull(GameObject.Find(shown));
        Assert.Null(GameObject.Find(hidden));
        Assert.Equal("34,500", TestGame.Ctrl.m_AlertMgr.V_TopAlert.transform.Find("FirstObj/WinGold").GetComponent<UILabel>().text);
        if (bg != string.Empty)
        {
            UISprite startBg = Find<UISprite>("StartBG");
            Assert.Equal("FreeSpinEndBg", startBg.spriteName);
            Assert.Equal(new Vector3(64, 32, 1), startBg.transform.localScale);
            Assert.Equal("12", Find<UILabel>("FreeTime2").text);
            Assert.Equal("34,500", Find<UILabel>("WinGold2").text);
            Assert.Equal(new Vector3(10, 20, -1), Find<UILabel>("FreeTime2").transform.localPosition);
            Assert.Equal(new Vector3(30, 40, -1), Find<UILabel>("WinGold2").transform.localPosition);
            Assert.Equal(new Vector3(50, 60, -1), GameObject.Find("StartBox").transform.localPosition);
        }
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Theory]
    [InlineData("OnClickBack", null)]
    [InlineData("OnClickWinMore", "1")]
    [InlineData("EscCloseAlert", null)]
    public void FreeSpinEndClosesWithEndFreeSpin(string how, string winMore)
    {
        OpenFreeSpinEnd(string.Empty);
        EventLog log = new EventLog();
        TestGame.Ctrl.m_EventMgr.F_RegisterEvent(EM_GAMEEVENT.EndFreeSpin, log);
        GameObject.Find("FreeSpinEnd").SendMessage("StartFreeSpinEnd");
        // Back, win-more and Escape must all remove the alert, send EndFreeSpin once and stop the
        // sound; only win-more sets SpinTurntable2_Active to "1".
        if (how == "EscCloseAlert")
        {
            TestGame.Ctrl.m_EventMgr.SendEvent(EM_GAMEEVENT.EscCloseAlert, null);
        }
        else
        {
            TestGame.Run("click FreeSpinEnd " + how);
        }
        Assert.False(TestGame.Ctrl.m_AlertMgr.F_IsHasAlert());
        Assert.Equal(new[] { EM_GAMEEVENT.EndFreeSpin }, log.Got);
        Assert.Null(Playing("FreeSpinEndSound"));
        Assert.Equal(winMore, TestGame.Ctrl.m_DBMgr.m_SettingDB.SpinTurntable2_Active);
        Assert.Empty(EngineLoop.Exceptions);
    }

    private static SlotsMachineDB OpenFreeBet(string style, int bet, int icon)
    {
        SlotsMachineDB db = Machine();
        db.V_Mulitiply = style;
        db.V_LastWin = 1000;
        SetPrivate(db, "m_FreeBet", bet);
        // The first cell's icon is the one case parameter; the rest repeat 1..7 over the 15 cells.
        // Row sizes and F_InitIconPos(0) give icon positions the popup places effects at.
        SetPrivate(db, "m_slotsIcon", new List<int> { icon, 1, 2, 3, 4, 5, 6, 7, 1, 2, 3, 4, 5, 6, 7 });
        db.V_IconEachRow = new List<int> { 3, 3, 3, 3, 3 };
        db.V_RowPexL = 184;
        db.V_RowPexW = 150;
        TestGame.Ctrl.m_DBMgr.m_RewardConfig.F_InitIconPos(0);
        TestGame.Ctrl.m_AlertMgr.F_ShowAlert(EM_AlertStyle.FreeBet, string.Empty);
        return db;
    }

    [Fact]
    public void FreeBetShowsTheMultipliedWinAndClosesOnClose()
    {
        SlotsMachineDB db = OpenFreeBet("1", 5, 3);
        TestGame.Run("wait 0.1");
        // With last win 1000 and bet 5, the start label shows 1000 / 5 = 200 and the end label
        // "1,000"; both sprites are "Mulitiply_" plus the bet. Opening resets V_FreeBet to 0.
        Assert.Equal("200", Find<UILabel>("StartLab").text);
        Assert.Equal("1,000", Find<UILabel>("EndLab").text);
        foreach (string name in new[] { "ImgFreeBetMain", "ImgFreeBetMain2" })
        {
            Assert.Equal("Mulitiply_5", Find<UISprite>(name).spriteName);
            Assert.Equal(new Vector3(100, 16, 1), Find<UISprite>(name).transform.localScale);
        }
        Assert.NotNull(Playing("Mulitiply"));
        Assert.Equal(0, db.V_FreeBet);
        TestGame.Run("click FreeBet OnClickClose");
        Assert.False(TestGame.Ctrl.m_AlertMgr.F_IsHasAlert());
        Assert.Null(Playing("Mulitiply"));
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Theory]
    [InlineData("0", 8, "EffLists0")]
    [InlineData("0", 3, "EffLists1")]
    [InlineData("1", 3, "EffLists2")]
    [InlineData("2", 8, "EffLists3")]
    [InlineData("2", 3, "EffLists4")]
    [InlineData("3", 3, "EffLists5")]
    [InlineData("4", 3, "EffLists6 EffMaxLists2")]
    [InlineData("5", 3, "EffLists7 EffMaxLists7")]
    [InlineData("6", 3, "EffLists8 EffMaxLists2_2")]
    [InlineData("7", 3, "EffLists9 EffMaxLists3_2")]
    [InlineData("8", 3, "EffLists10 EffMaxLists4_2")]
    public void FreeBetStyles(string style, int icon, string effects)
    {
        OpenFreeBet(style, 5, icon);
        TestGame.Run("wait 2.1");
        // Active objects named Eff*, other than EffListsFather, are sorted by length then name so
        // the expected string is stable; the first icon (8 or 3) changes the effect for styles 0
        // and 2. Styles 0, 1 and 2 keep FatherValue at y 0, the others at 1250.
        string shown = string.Join(" ", GameObject.AllObjects()
            .Where(o => o.activeInHierarchy && o.name.StartsWith("Eff") && o.name != "EffListsFather")
            .Select(o => o.name).OrderBy(n => n.Length).ThenBy(n => n));
        Assert.Equal(effects, shown);
        Assert.NotNull(GameObject.Find("Father"));
        Assert.Equal(style == "1" || style == "0" || style == "2" ? 0 : 1250, GameObject.Find("FatherValue").transform.localPosition.y);
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void FreeBetWormsPlayOnThePanelThenGo()
    {
        OpenFreeBet("0", 5, 8);
        // Style 0 with icon 8 spawns three PositionBonusSon sprites under the SlotsAndReward
        // panel; the second sits at (-368, 0, -223), the first shows "8_0", and all are gone by
        // 0.5 s.
        GameObject[] worms = GameObject.AllObjects().Where(o => o.name == "PositionBonusSon").ToArray();
        Assert.Equal(3, worms.Length);
        Assert.All(worms, w => Assert.Equal("SlotsAndReward", w.transform.parent.gameObject.tag));
        Assert.Equal(new Vector3(-368, 0, -223), worms[1].transform.localPosition);
        Assert.Equal("8_0", worms[0].GetComponent<UISprite>().spriteName);
        TestGame.Run("wait 0.5");
        Assert.DoesNotContain(GameObject.AllObjects(), o => o.name == "PositionBonusSon");
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Theory]
    [InlineData("4")]
    [InlineData("8")]
    public void FreeBetClosesThreeSecondsAfterItsAnimationEvent(string style)
    {
        OpenFreeBet(style, 2, 3);
        // After 1 s the alert is still open, showing it waits for the message; after
        // SatrtPlayFreeBetAnim it is open at 2.9 s and gone by 3.1 s.
        TestGame.Run("wait 1");
        Assert.True(TestGame.Ctrl.m_AlertMgr.F_IsHasAlert());
        GameObject.Find("FreeBet").SendMessage("SatrtPlayFreeBetAnim");
        Assert.NotNull(GameObject.Find("NewEff"));
        TestGame.Run("wait 2.9");
        Assert.True(TestGame.Ctrl.m_AlertMgr.F_IsHasAlert());
        TestGame.Run("wait 0.2");
        Assert.False(TestGame.Ctrl.m_AlertMgr.F_IsHasAlert());
        Assert.Empty(EngineLoop.Exceptions);
    }
}
